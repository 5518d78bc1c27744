/*
 * Describes one membership option by MembershipId, MembershipName and DisplayName, all plain
 * strings.
 */
using System.ComponentModel.DataAnnotations;

namespace Membership.ViewModel.Models
{
    public class MembershipOptionsModel
    {
        public string MembershipId { get; set; }
        public string MembershipName { get; set; }
        public string DisplayName { get; set; }
    }
}
