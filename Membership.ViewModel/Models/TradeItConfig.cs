/*
 * A string-only record linking account, voucher type and item identifiers, with R and T kept as
 * strings.
 */
namespace Membership.ViewModel.Models
{
    public class TradeItConfig
    {
        public string AcMastId { get; set; }
        public string VcTypeId { get; set; }
        public string ITMastId { get; set; }
        public string R { get; set; }
        public string T { get; set; }
    }
}
