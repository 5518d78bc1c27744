/*
 * Holds one gender option as an Id string and a Name string.
 */
namespace Membership.ViewModel.Models
{
    public class Gender
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
