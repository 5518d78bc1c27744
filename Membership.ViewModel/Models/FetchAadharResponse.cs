/*
 * Holds a Message plus a person's details: name, DOB, gender, an address split into parts, mobile,
 * email, a Photo and an XMLBase64 field. Every property is a string, so dates and images arrive as
 * text, and the reader must parse or decode them before using them as typed values.
 */
namespace Membership.ViewModel.Models
{
    public class FetchAadharResponse
    {

            public string Message { get; set; }
            public string DocumentType { get; set; }
            public string Name { get; set; }
            public string DOB { get; set; }
            public string Gender { get; set; }
            public string CareOf { get; set; }
            public string House { get; set; }
            public string Street { get; set; }
            public string District { get; set; }
            public string SubDistrict { get; set; }
            public string Landmark { get; set; }
            public string Locality { get; set; }
            public string PostOfficeName { get; set; }
            public string State { get; set; }
            public string PinCode { get; set; }
            public string Country { get; set; }
            public string VtcName { get; set; }
            public string Mobile { get; set; }
            public string Email { get; set; }
            /// <summary>
            /// Photo is a string here, unlike the byte arrays in IdCardModel and MemberShipView.
            /// </summary>
            public string Photo { get; set; }
            
            public string XMLBase64 { get; set; }

        }
}
