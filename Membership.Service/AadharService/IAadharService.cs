/*
 * Contract for the two-step OTP flow: generate, then submit with the transaction id.
 */
using Membership.ViewModel.Models;

namespace Membership.Service.AadharService
{
    public interface IAadharService
    {
        Task<AadhaarOTPResponse> GenerateOTP(string aadhaar);

        Task<FetchAadharResponse> SubmitOTP(FetchAadharRequest model);
    }
}
