/*
 * A flattened party view: contact details, AadharIdNo and address lines, along with taluk,
 * district, state and area names, area code and area id.
 */
namespace Membership.ViewModel.Models
{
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
        public string AreaName { get; set; }
        public string AreaCode { get; set; }
        public string AreaId { get; set; }
    }
}
