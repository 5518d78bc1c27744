/*
 * Wraps a remote Aadhaar OTP API in two steps. GenerateOTP posts an Aadhaar number with consent
 * and returns the provider's message and transaction id. SubmitOTP posts the OTP with that
 * transaction id in a header and copies the returned record onto FetchAadharResponse. Both methods
 * build a JSON POST against the configured base address and send it through the shared
 * ExternalHttpClient, whose typed SendAsync result carries the body in Data. HashData and
 * VerifyData are separate SHA-256 helpers that IAadharService does not expose.
 */
using Membership.Service.AadharService.AadharModel.Model;
using Membership.ViewModel.Models;
using Microsoft.Extensions.Configuration;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text;


namespace Membership.Service.AadharService
{
    public class AadharService : IAadharService
    {
        /// <summary>
        /// Shared sender; its SendAsync&lt;T&gt; result gives the deserialized body through Data.
        /// </summary>
        private readonly Base.UIService.Http.ExternalHttpClient _externalHttpClient;
        private readonly string _baseAddress;
       
        public AadharService(Base.UIService.Http.ExternalHttpClient externalHttpClient, IConfiguration configuration)
        {
            _externalHttpClient = externalHttpClient;
            // The ?? fallback applies only when the key is absent (null); an empty configured
            // value is used as it stands.
            _baseAddress = configuration["Aadhaar:BaseAddress"] ?? "https://api.gridlines.io";
        }

        /// <summary>
        /// Two AadhaarOTPResponse types exist: the provider model is deserialized and its Message
        /// and TransactionId are copied into the view-model type returned here. Callers pass that
        /// TransactionId back to SubmitOTP.
        /// </summary>
        public async Task<Membership.ViewModel.Models.AadhaarOTPResponse> GenerateOTP(string aadhaar)
        {
            var request = new AadhaarOTPRequest
            {
                Aadhaar = aadhaar,
                Consent = "Y"
            };
            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, $"{_baseAddress}/aadhaar-api/boson/generate-otp");
            httpRequestMessage.Headers.Add("Accept", "application/json");
            httpRequestMessage.Headers.Add("X-Auth-Type", "API-Key");
            httpRequestMessage.Headers.Add("X-API-Key", "YOUR_API_KEY");
            httpRequestMessage.Content = new StringContent(
                JsonSerializer.Serialize(request),
                Encoding.UTF8,
                "application/json");

            var apiResponse = await _externalHttpClient.SendAsync<Membership.Service.AadharService.AadharModel.Model.AadhaarOTPResponse>(httpRequestMessage);
            return new Membership.ViewModel.Models.AadhaarOTPResponse { Message = apiResponse.Data.Message, TransactionId = apiResponse.Data.TransactionId };
        }

        public async Task<FetchAadharResponse> SubmitOTP(FetchAadharRequest model)
        {
            var request = new AadhaarOTPSubmitRequest
            {
                IncludeXml = true,
                OTP = model.OTP,
                ShareCode = "1234"
            };
            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, $"{_baseAddress}/aadhaar-api/boson/submit-otp");
            httpRequestMessage.Headers.Add("Accept", "application/json");
            httpRequestMessage.Headers.Add("X-Auth-Type", "API-Key");
            httpRequestMessage.Headers.Add("X-API-Key", "YOUR_API_KEY");
            // This header is the only link to the earlier GenerateOTP call, since the submit body
            // carries no Aadhaar number.
            httpRequestMessage.Headers.Add("X-Transaction-ID", model.TransactionId);
            httpRequestMessage.Content = new StringContent(
                JsonSerializer.Serialize(request),
                Encoding.UTF8,
                "application/json");

            var apiResponse = await _externalHttpClient.SendAsync<AadhaarOTPSubmitResponse>(httpRequestMessage);
            // Only this exact code string maps the full AadhaarData record. Any other code returns
            // a response with only Message set and every other field left at its default.
            if (apiResponse.Data.Code == "1002")
            {
                var aadharData = apiResponse.Data.AadhaarData;
                return new FetchAadharResponse
                {
                    Name = aadharData.Name,
                    DOB = aadharData.DOB,
                    CareOf = aadharData.CareOf,
                    Country = aadharData.Country,
                    Message = apiResponse.Data.Message,
                    District = aadharData.District,
                    DocumentType = aadharData.DocumentType,
                    Email = aadharData.Email,
                    Gender = aadharData.Gender,
                    House = aadharData.House,
                    Landmark = aadharData.Landmark,
                    Locality = aadharData.Locality,
                    Mobile = aadharData.Mobile,
                    Photo = aadharData.Photo,
                    PinCode = aadharData.PinCode,
                    PostOfficeName = aadharData.PostOfficeName,
                    State = aadharData.State,
                    Street = aadharData.Street,
                    SubDistrict = aadharData.SubDistrict,
                    VtcName = aadharData.VtcName,
                    XMLBase64=aadharData.XMLBase64

                };
            }
            else {


                return new FetchAadharResponse
                {
                   
                    Message = apiResponse.Data.Message

                };
            }
            
        }
        /// <summary>
        /// Prepends salt to data, hashes the UTF-8 bytes with SHA-256 and writes each byte as two
        /// lowercase hex digits, so the result is always 64 characters. For example, salt "ab" with
        /// data "cd" hashes "abcd".
        /// </summary>
        public string HashData(string data, string salt = "")
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                string combined = salt + data;
                byte[] hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(combined));
                var sb = new StringBuilder();

                foreach (var b in hashBytes)
                {
                    sb.Append(b.ToString("x2"));
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Rehashes with the same salt and compares ordinally ignoring case, so a stored hash in
        /// uppercase hex still matches. A different salt from the one used for storedHash makes the
        /// check fail.
        /// </summary>
        public bool VerifyData(string providedData, string storedHash, string salt = "")
        {
            string hashOfProvidedData = HashData(providedData, salt);
            return hashOfProvidedData.Equals(storedHash, StringComparison.OrdinalIgnoreCase);
        }

    }
}
