/*
 * A plain place record with an identifier, a name and a parent place identifier.
 */
namespace Membership.ViewModel.Models
{
    public class State
    {
        public string StateId { get; set; }
        public string PlaceName { get; set; }
        public string PlaceParentId { get; set; }
    }
}
