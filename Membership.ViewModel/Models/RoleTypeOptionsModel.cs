/*
 * A plain record pairing a role identifier with its internal name and a display label.
 */
namespace Membership.ViewModel.Models
{
    public class RoleTypeOptionsModel
    {
        public string FentetorRoleId { get; set; }
        public string RoleName { get; set; }
        public string DisplayName { get; set; }
    }
}
