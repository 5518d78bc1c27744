/*
 * Data carriers for taking a payment. They cover a registration's order and payer details with API
 * credentials, the options a checkout opens with, and an order request whose amount is also given
 * in sub-units.
 */
namespace Database.Core.Domain
{
    public class RegistrationModel
    {
        public string OrderId { get; set; }
        public string Name { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public decimal Amount { get; set; }
        public string apiKey { get; set; }
        public string apiSecret { get; set; }
    }

    public class RazorPayOptionModel
    {
        public string Key { get; set; }
        /// <summary>
        /// This is a whole count of the currency's smallest unit, as OrderAmountInSubUnits yields.
        /// </summary>
        public long AmountInSubUnits { get; set; }
        public string Currency { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageLogUrl { get; set; }
        public string OrderId { get; set; }
        public string ProfileName { get; set; }
        public string ProfileContact { get; set; }
        public string ProfileEmail { get; set; }
        public Dictionary<string, string> Notes { get; set; }
    }

    public class OrderModel
    {
        public decimal OrderAmount { get; set; }
        public string Currency { get; set; }
        public int Payment_Capture { get; set; }
        public Dictionary<string, string> Notes { get; set; }
        public string apiKey { get; set; }
        public string apiSecret { get; set; }
        /// <summary>
        /// Multiplies by 100 and the cast drops any fraction: 499.99 gives 49999, while 10.005
        /// gives 1000 rather than 1001.
        /// </summary>
        public long OrderAmountInSubUnits => (long)(OrderAmount * 100);
    }
}
