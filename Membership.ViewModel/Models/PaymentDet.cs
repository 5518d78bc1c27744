/*
 * Holds a payment's tax, fee and total as decimals.
 */
namespace Membership.ViewModel.Models
{
    public class PaymentDet
    {
        public decimal tax { get; set; }
        public decimal fee { get; set; }
        public decimal TotalAmt { get; set; }
    }
}
