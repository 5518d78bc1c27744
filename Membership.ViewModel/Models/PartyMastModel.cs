/*
 * Wraps a party with a login model and an entry response, plus BaseViewModel's unmapped entry
 * fields.
 */
using Base.ViewModel;
using Base.ViewModel.Entry;

namespace Membership.ViewModel.Models
{
    public class PartyMastModel : BaseViewModel
    {
        public PartyMast partyMast { get; set; }
        public LoginModel loginModel { get; set; }
        public EntryResponse EntryResponse { get; set; }
    }
}
