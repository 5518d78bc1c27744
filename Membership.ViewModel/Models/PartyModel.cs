/*
 * A short party summary: name, mobile, AadharIdNo, party id and account id.
 */
namespace Membership.ViewModel.Models
{
    public class PartyModel
    {
        public string name { get; set; }
        public string MobileNo { get; set; }
        public string AadharIdNo { get; set; }
        public string PartyMastId { get; set; }
        public string AcMastId { get; set; }
    }
}
