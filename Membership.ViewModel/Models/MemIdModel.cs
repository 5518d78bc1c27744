using Base.ViewModel;

namespace Membership.ViewModel.Models
{
    public class MemIdModel
    {
        public string paymentId { get; set; }
        /// <summary>
        /// System.Text.Json writes a byte[] as a base64 string.
        /// </summary>
        public byte[] photo { get; set; }
        public string Name { get; set; }
        public string MobileNo { get; set; }
        public string LoanId { get; set; }
        // Photo differs from photo only by case, which JSON cannot tell apart.
        [System.Text.Json.Serialization.JsonIgnore]
        public string Photo { get; set; }
    }
}
