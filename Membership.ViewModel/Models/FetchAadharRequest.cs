/*
 * Pairs an OTP with a TransactionId in one request body.
 */
namespace Membership.ViewModel.Models
{
    public class FetchAadharRequest
    {
       public string OTP { get; set; }
        public string TransactionId { get; set; }
    }
}
