/*
 * A party's photo record: ids, image bytes and ExtType.
 */
namespace Membership.ViewModel.Models
{
    public class PhotoMast
    {
        public string PhotoMastID { get; set; }
        public string PartyMastId { get; set; }
        public byte[] ImageData { get; set; }
        public string ExtType { get; set; }
    }
}
