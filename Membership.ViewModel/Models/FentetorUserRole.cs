/*
 * Links a user id to a role id, with app and domain role ids, and can carry the FentetorRole
 * object itself. Only id is Required.
 */
using System.ComponentModel.DataAnnotations;

namespace Membership.ViewModel.Models
{
    public class FentetorUserRole 
    {
        [Required]
        public string id { get; set; }
        
        public string FentetorUserid { get; set; }
        public string FentetorRoleId { get; set; }
        public short? R { get; set; }
        public string FentetorAppid { get; set; }
        public string DomainRoleID { get; set; }
        public short? t { get; set; }
        public FentetorRole fentetorRole { get; set; }
    }
}
