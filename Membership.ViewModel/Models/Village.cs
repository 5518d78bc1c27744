/*
 * A flattened place row that carries a village's id and name together with the names and ids of
 * its taluk, district, state and country, so one record holds the whole chain of places above it.
 */
namespace Membership.ViewModel.Models
{
    public class Village
    {
        public string VillageId { get; set; }
        public string PlaceName { get; set; }
        public string Talukname { get; set; }
        /// <summary>
        /// Spelled in lower case, unlike the other id fields, so any mapping that matches names
        /// exactly must use this spelling.
        /// </summary>
        public string talukid { get; set; }
        public string DistrictName { get; set; }
        public string DistrictId { get; set; }
        public string StateName { get; set; }
        public string StateId { get; set; }
        public string CountryId { get; set; }
        public string CountryName { get; set; }
    }
}
