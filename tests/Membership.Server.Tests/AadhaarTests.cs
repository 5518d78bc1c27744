/*
 * Starts the KYC service in-process on a free Kestrel port and points the server's
 * Aadhaar:BaseAddress setting at it. It then generates and submits OTPs through the client's
 * UIServices. The OTP never comes back to the caller, so console output is captured while the OTPs
 * are generated, and the code for the first transaction is read from it. The second transaction is
 * then answered with a wrong code.
 */
extern alias AadhaarApi;
using System.Text.RegularExpressions;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Mvc.Testing;

namespace Membership.Server.Tests
{
    // Aadhaar OTP through the server's shhare/PartyMast endpoints, against the KYC stand-in on a local port.
    [Collection("Server")]
    public class AadhaarTests(ServerFixture server)
    {
        [Fact]
        public async Task GenerateOtp_ThenSubmit_RightCodeGivesTheHolder_WrongCodeIsRefused()
        {
            using var kyc = new WebApplicationFactory<AadhaarApi::Program>();
            // Port 0 lets the operating system choose a free port, and ClientOptions.BaseAddress
            // then reports the one it chose.
            kyc.UseKestrel(0);
            kyc.StartServer();
            string kycAddress = kyc.ClientOptions.BaseAddress.ToString().TrimEnd('/');
            using var app = server.WithWebHostBuilder(b => b.UseSetting("Aadhaar:BaseAddress", kycAddress));
            var ui = new Browser(app.CreateClient()).UI;

            var log = new StringWriter();
            TextWriter console = Console.Out;
            // Console output is redirected only around the two calls and restored in the finally
            // block, so a failure there does not leave other tests writing into this log.
            Console.SetOut(log);
            AadhaarOTPResponse first, second;
            try
            {
                first = await ui.GenerateOTP("234567890123");
                second = await ui.GenerateOTP("234567890123");
            }
            finally { Console.SetOut(console); }
            // The pattern ties the six digits to both this Aadhaar number and the first
            // transaction id, so the code logged for the second call is not picked up.
            string otp = Regex.Match(log.ToString(), $@"OTP (\d{{6}}) for Aadhaar 234567890123, transaction {first.TransactionId}").Groups[1].Value;
            Assert.NotEqual("", otp);

            FetchAadharResponse holder = await ui.SubmitOTP(new FetchAadharRequest { OTP = otp, TransactionId = first.TransactionId });
            Assert.Equal("Asha Raghavendra Rao", holder.Name);

            // Picks a six-digit code that is certain to differ from the real one.
            string wrong = otp == "000000" ? "111111" : "000000";
            FetchAadharResponse refused = await ui.SubmitOTP(new FetchAadharRequest { OTP = wrong, TransactionId = second.TransactionId });
            Assert.Null(refused.Name);
            Assert.Equal("Invalid OTP or transaction.", refused.Message);
        }
    }
}
