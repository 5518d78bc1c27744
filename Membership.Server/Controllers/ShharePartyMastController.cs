/*
 * Forwards the two Aadhaar OTP steps to IAadharService. GenerateOTP takes the Aadhaar number from
 * the route and SubmitOTP takes a FetchAadharRequest body; each returns the service's response
 * unchanged.
 */
using Membership.Service.AadharService;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Mvc;

namespace Membership.Server.Controllers
{
    // Aadhaar OTP of the registration form; the client calls it under "shhare/".
    [Route("shhare/PartyMast/[action]")]
    public class ShharePartyMastController : ControllerBase
    {
        private readonly IAadharService aadharService;

        public ShharePartyMastController(IAadharService aadharService)
        {
            this.aadharService = aadharService;
        }

        [HttpGet("{aadhar}")]
        public async Task<AadhaarOTPResponse> GenerateOTP(string aadhar) => await aadharService.GenerateOTP(aadhar);

        [HttpPost]
        public async Task<FetchAadharResponse> SubmitOTP([FromBody] FetchAadharRequest model) => await aadharService.SubmitOTP(model);
    }
}
