
// Keyless entities the services read from SQL views of the same name (ToView in the DbContexts, so
// EF never creates them): MemberShipView = a member's account with its plan, bill and party;
// PartyAll = a party with address, place names and area; Country/State/District/Taluk/Village = placemast
// rows of type 1..5 with their parents' names. Column = property name.
namespace Database.Core.Domain
{
    /// <summary>
    /// Keyless, so EF Core reads rows from the view without tracking them. Instances can be queried
    /// but never updated or found by id.
    /// </summary>
    public class MemberShipView
    {
        public string AcMastId { get; set; }
        public string AcParentId { get; set; }
        public string PartyMastId { get; set; }
        public string MobileNo { get; set; }
        public string Name { get; set; }
        public DateTime? AcOpenDt { get; set; }
        public string Accountk { get; set; }
        public string Account { get; set; }
        public string Pfix { get; set; }
        public int? VcNo { get; set; }
        public short? PfixType { get; set; }
        /// <summary>
        /// Unlike the other dates and numbers here, this is not nullable, so a NULL in the view's
        /// PlanPriority column makes reading that row throw.
        /// </summary>
        public short PlanPriority { get; set; }
        public string MemHdPfix { get; set; }
        public DateTime? Cdt { get; set; }
        public DateTime? AmcStartDt { get; set; }
        public DateTime? AmcEndDt { get; set; }
        public string TradeCode { get; set; }
    }

    /// <summary>
    /// The only view exposed as a DbSet on AcsampleDbContext. Because it has no key, Find cannot be
    /// used on it; filter with a query instead.
    /// </summary>
    public class PartyAll
    {
        public string PartyMastId { get; set; }
        public string Name { get; set; }
        public string MobileNo { get; set; }
        public string Email { get; set; }
        public string Add1 { get; set; }
        public string Add2 { get; set; }
        public string AadharIdNo { get; set; }
        public string Talukname { get; set; }
        public string DistrictName { get; set; }
        public string StateName { get; set; }
        public string AreaId { get; set; }
        public string AreaName { get; set; }
        public string AreaCode { get; set; }
        public short? R { get; set; }
    }

    public class Village
    {
        /// <summary>
        /// Columns are matched exactly as the properties are spelled, so villageId, talukid and
        /// countryid must match the view's column names letter for letter. Renaming a property
        /// changes the column EF asks for.
        /// </summary>
        public string villageId { get; set; }
        public string PlaceName { get; set; }
        public string talukid { get; set; }
        public string Talukname { get; set; }
        public string DistrictId { get; set; }
        public string DistrictName { get; set; }
        public string StateId { get; set; }
        public string StateName { get; set; }
        public string countryid { get; set; }
        public string CountryName { get; set; }
        public short? R { get; set; }
    }

    /// <summary>
    /// Carries only the id and name. Unlike State, Village and PartyAll, it has no R column.
    /// </summary>
    public class Country
    {
        public string countryid { get; set; }
        public string PlaceName { get; set; }
    }

    public class State
    {
        public string StateId { get; set; }
        public string PlaceName { get; set; }
        public string PlaceParentId { get; set; }
        public short? R { get; set; }
    }

    public class District
    {
        public string DistrictId { get; set; }
        public string PlaceName { get; set; }
        public string PlaceParentId { get; set; }
    }

    public class Taluk
    {
        public string talukid { get; set; }
        public string PlaceName { get; set; }
        public string PlaceParentId { get; set; }
    }
}
