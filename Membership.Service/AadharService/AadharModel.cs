/*
 * Defines the JSON bodies of a two-step Aadhaar OTP check. AadhaarOTPRequest sends the number and
 * consent, and AadhaarOTPResponse returns a message and transaction id. AadhaarOTPSubmitRequest
 * sends the OTP, and AadhaarOTPSubmitResponse carries a code, a message and the holder's
 * AadhaarData. Each property is bound to its snake_case wire name by JsonPropertyName, so C# names
 * can change, but the attribute strings must match the API.
 */
using System.Text.Json.Serialization;

namespace Membership.Service.AadharService.AadharModel.Model
{
    // Request and answer bodies of the Aadhaar KYC API (Gridlines "boson" OTP flow).
    public class AadhaarOTPRequest
    {
        /// <summary>
        /// The number is sent as a string, exactly as given.
        /// </summary>
        [JsonPropertyName("aadhaar_number")]
        public string Aadhaar { get; set; }
        [JsonPropertyName("consent")]
        public string Consent { get; set; }
    }

    public class AadhaarOTPResponse
    {
        [JsonPropertyName("data")]
        public AadhaarOTPResponseData Data { get; set; }
    }

    public class AadhaarOTPResponseData
    {
        [JsonPropertyName("message")]
        public string Message { get; set; }
        [JsonPropertyName("transaction_id")]
        public string TransactionId { get; set; }
    }

    public class AadhaarOTPSubmitRequest
    {
        [JsonPropertyName("otp")]
        public string OTP { get; set; }
        /// <summary>
        /// System.Text.Json writes a false bool too, unless configured to skip default values.
        /// </summary>
        [JsonPropertyName("include_xml")]
        public bool IncludeXml { get; set; }
        [JsonPropertyName("share_code")]
        public string ShareCode { get; set; }
    }

    public class AadhaarOTPSubmitResponse
    {
        [JsonPropertyName("data")]
        public AadhaarOTPSubmitResponseData Data { get; set; }
    }

    public class AadhaarOTPSubmitResponseData
    {
        /// <summary>
        /// Code and Message are kept as strings; nothing here interprets them.
        /// </summary>
        [JsonPropertyName("code")]
        public string Code { get; set; }
        [JsonPropertyName("message")]
        public string Message { get; set; }
        [JsonPropertyName("aadhaar_data")]
        public AadhaarData AadhaarData { get; set; }
    }

    public class AadhaarData
    {
        [JsonPropertyName("document_type")]
        public string DocumentType { get; set; }
        [JsonPropertyName("name")]
        public string Name { get; set; }
        /// <summary>
        /// Date of birth stays the API's string and is not parsed into a date.
        /// </summary>
        [JsonPropertyName("date_of_birth")]
        public string DOB { get; set; }
        [JsonPropertyName("gender")]
        public string Gender { get; set; }
        [JsonPropertyName("care_of")]
        public string CareOf { get; set; }
        [JsonPropertyName("house")]
        public string House { get; set; }
        [JsonPropertyName("street")]
        public string Street { get; set; }
        [JsonPropertyName("district")]
        public string District { get; set; }
        [JsonPropertyName("sub_district")]
        public string SubDistrict { get; set; }
        [JsonPropertyName("landmark")]
        public string Landmark { get; set; }
        [JsonPropertyName("locality")]
        public string Locality { get; set; }
        [JsonPropertyName("post_office_name")]
        public string PostOfficeName { get; set; }
        [JsonPropertyName("state")]
        public string State { get; set; }
        [JsonPropertyName("pincode")]
        public string PinCode { get; set; }
        [JsonPropertyName("country")]
        public string Country { get; set; }
        [JsonPropertyName("vtc_name")]
        public string VtcName { get; set; }
        [JsonPropertyName("mobile")]
        public string Mobile { get; set; }
        [JsonPropertyName("email")]
        public string Email { get; set; }
        /// <summary>
        /// Photo and XMLBase64 hold Base64 text as received; nothing here decodes it.
        /// </summary>
        [JsonPropertyName("photo_base64")]
        public string Photo { get; set; }
        [JsonPropertyName("xml_base64")]
        public string XMLBase64 { get; set; }
    }
}
