/*
 * An order row with account, party, bill and payment references and status codes, plus
 * BaseViewModel's unmapped entry fields.
 */
using Base.ViewModel;

namespace Membership.ViewModel.Models
{
    public class OrderMast : BaseViewModel
    {
        public string OrderMastId { get; set; }
        public string AcmastId { get; set; }
        public string PartymastId { get; set; }
        public string PartyBillNo { get; set; }
        public string Extcode { get; set; }
        public string PaymentId { get; set; }
        public string PaySign { get; set; }
        public string remark { get; set; }
        /// <summary>
        /// Base.Shared.OrderStatus names 1 as Pending and 3 as Confirmed.
        /// </summary>
        public short OrderStatus { get; set; }
        public short PaymentStatus { get; set; }
        public short DeliStatus { get; set; }
        public decimal? PayFee { get; set; }
    }
}
