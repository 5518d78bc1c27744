/*
 * Adds a mobile number, an id number and a payment id to an EntryResponse.
 */
using Base.ViewModel.Entry;

namespace Membership.ViewModel.Models
{
    public class AdharModel : EntryResponse
    {
        public string? MobileNo { get; set; }
        public string? AdharIdNo { get; set; }
        public string? PaymentId { get; set; }
    }
}
