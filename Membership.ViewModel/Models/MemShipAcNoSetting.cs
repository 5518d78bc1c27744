/*
 * Holds the settings for one plan item: its amounts, optional DD, MM and YY parts with a plan end
 * day and month, a priority, the process flow, PfixType, a remark and account ids.
 */
namespace Membership.ViewModel.Models
{
    public class MemShipAcNoSetting
    {
        public string ITMastId { get; set; }
        public string ItmastName { get; set; }
        public decimal Amount { get; set; }
        public decimal RegAmount { get; set; }
        /// <summary>
        /// These date parts are nullable ints, so each one may be left unset on its own.
        /// </summary>
        public int? DD { get; set; }
        public int? MM { get; set; }
        public int? YY { get; set; }
        public int? PlanEndDD { get; set; }
        public int? PlanEndMM { get; set; }
        public short PlanPriority { get; set; }
        // 1 = automatic (StandAloneProcess), 2 = manual approval (Authentication)
        public short ProcessFlow { get; set; }
        public short? PfixType { get; set; }
        public string Remark { get; set; }
        public string NomastID { get; set; }
        public string AcmastID { get; set; }
        public string RegAcmastID { get; set; }
        public string RejectAcmastID { get; set; }
    }
}
