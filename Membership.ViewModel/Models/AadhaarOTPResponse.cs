/*
 * Carries a message and a transaction id as two plain strings.
 */
namespace Membership.ViewModel.Models
{
    public class AadhaarOTPResponse
    {
        public string Message { get; set; }
        public string TransactionId { get; set; }
    }
}
