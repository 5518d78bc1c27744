/*
 * A plain user record with an id, two user name fields, a PS value, an SDID and free-text remarks;
 * every field is a string.
 */
namespace Membership.ViewModel.Models
{
    public class UserModel
    {
        public string Id { get; set; }
        public string username { get; set; }
        public string AppUserName { get; set; }
        public string PS { get; set; }
        public string SDID { get; set; }
        public string Remarks { get; set; }
    }
}
