/*
 * A postal record: pin id, district id, post and pin code.
 */
namespace Membership.ViewModel.Models
{
    public class PinMast
    {
        public string PinMastId { get; set; }
        public string DistrictId { get; set; }
        public string Post { get; set; }
        public string PinCode { get; set; }
    }
}
