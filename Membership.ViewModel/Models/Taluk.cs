/*
 * A place record shaped like State: an identifier, a name and a parent identifier, plus a village
 * name field.
 */
namespace Membership.ViewModel.Models
{
    public class Taluk
    {
        public string TalukId { get; set; }
        public string PlaceName { get; set; }
        public string PlaceParentId { get; set; }
        public string VillageName { get; set; }
    }
}
