using System.Linq.Expressions;

namespace Database.Data
{
    // A number made by GetNewNoAddSequence and laid out by the NoMask (SPService).
    public class Number
    {
        public string phId { get; set; }
        public string sPfix { get; set; }
        public string pPfix { get; set; }
        public int vcNo { get; set; }
        public string no { get; set; }
        public string locPfix { get; set; }
        public string secPfix { get; set; }
        public string districtCode { get; set; }
        public string talukCode { get; set; }
        public string acPfix { get; set; }
        public string noGenCode { get; set; }
        public string sqSaparator { get; set; }
        public string pZero { get; set; }
        public string shortAc { get; set; }
    }

    // NoMaskDet.NoElementType: which part of the number an element shows.
    public enum MaskDefinition
    {
        /// <summary>
        /// These numbers are the stored NoElementType values, so renumbering changes how saved
        /// masks are read.
        /// </summary>
        Loc = 1,
        Sec = 2,
        Ac = 3,
        PNo = 4,
        VNo = 5,
        SNo = 6,
        District = 7,
        Taluk = 8
    }

    // NoMast.BrPrefixType: 1 puts the location and section prefixes before the number.
    public enum PrefixDefinition
    {
        /// <summary>
        /// Stored as the number 1 in BrPrefixType.
        /// </summary>
        LocSecWise = 1
    }

    // Who an anonymous entry is recorded as.
    public enum KnownUser
    {
        /// <summary>
        /// Same text as the literal "SELF" that OrderMastService records when the user's name or id
        /// is null.
        /// </summary>
        SELF
    }

    // Party kinds: L corporate (voucher type #7), C customer (#1).
    public enum KindEnum
    {
        L,
        C
    }

    // Builds predicates by joining bodies over one parameter, so EF Core can translate them.
    public static class PredicateBuilder
    {
        /// <summary>
        /// Seed for a chain of And calls. For example, True&lt;T&gt;().And(a).And(b) gives i =&gt;
        /// true &amp;&amp; a &amp;&amp; b.
        /// </summary>
        public static Expression<Func<T, bool>> True<T>() => i => true;

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            // Right's body still refers to its own parameter. Rebinding it to left's parameter
            // gives the joined lambda a single parameter, which EF Core can translate into SQL.
            Expression body = new ParameterRebinder(right.Parameters[0], left.Parameters[0]).Visit(right.Body);
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(left.Body, body), left.Parameters);
        }

        private class ParameterRebinder : ExpressionVisitor
        {
            private readonly ParameterExpression from;
            private readonly ParameterExpression to;

            public ParameterRebinder(ParameterExpression from, ParameterExpression to)
            {
                this.from = from;
                this.to = to;
            }

            /// <summary>
            /// Only this exact parameter instance is swapped, so parameters of nested lambdas stay
            /// as they are.
            /// </summary>
            protected override Expression VisitParameter(ParameterExpression node) => node == from ? to : node;
        }
    }
}
