/*
 * Holds extra party data under its own id: the AadharIdNo.
 */
namespace Membership.ViewModel.Models
{
    public class PartyExtra
    {
        public string PartyExtraID { get; set; }
        public string AadharIdNo { get; set; }
    }
}
