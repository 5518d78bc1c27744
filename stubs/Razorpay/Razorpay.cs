// A local stand-in for the Razorpay SDK (namespace Razorpay.Api): the billing service itself cannot be
// reached here. It has only what PaymentServices calls. Orders get real order ids ("order_" + 14 characters)
// and are kept in memory for the life of the process. Every payment it reports is unpaid (status "failed",
// not captured, no fee) unless a test's own call to Payment.MarkPaid marks that payment paid.
using System.Collections.Concurrent;
using System.Dynamic;
using System.Security.Cryptography;

namespace Razorpay.Api
{
    public class RazorpayClient
    {
        public RazorpayClient(string key, string secret)
        {
        }

        public Order Order { get; } = new Order();

        public Payment Payment { get; } = new Payment();
    }

    // Razorpay entities expose their fields as dynamic Attributes (attributes["id"] or attributes.fee).
    public class Entity
    {
        public dynamic Attributes { get; protected set; }

        protected static string NewId(string prefix)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            return prefix + RandomNumberGenerator.GetString(chars, 14);
        }
    }

    public class EntityAttributes : DynamicObject
    {
        private readonly Dictionary<string, object> values;

        public EntityAttributes(Dictionary<string, object> values)
        {
            this.values = values;
        }

        public object this[string name] => values.TryGetValue(name, out var value) ? value : null;

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = this[binder.Name];
            return true;
        }

        public override bool TryGetIndex(GetIndexBinder binder, object[] indexes, out object result)
        {
            result = this[(string)indexes[0]];
            return true;
        }
    }

    public class Order : Entity
    {
        private static readonly ConcurrentDictionary<string, Order> orders = new ConcurrentDictionary<string, Order>();

        public Order Create(Dictionary<string, object> options)
        {
            var values = new Dictionary<string, object>(options)
            {
                ["id"] = NewId("order_"),
                ["entity"] = "order",
                ["amount_paid"] = 0L,
                ["status"] = "created",
                ["created_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            };
            var order = new Order { Attributes = new EntityAttributes(values) };
            orders[(string)values["id"]] = order;
            return order;
        }

        public Order Fetch(string orderId)
        {
            return orders.TryGetValue(orderId, out var order) ? order : null;
        }
    }

    public class Payment : Entity
    {
        // Payments a test has marked paid: payment id -> amount in paise.
        private static readonly ConcurrentDictionary<string, long> paid = new ConcurrentDictionary<string, long>();

        public Payment Fetch(string paymentId)
        {
            var values = new Dictionary<string, object> { ["id"] = paymentId, ["entity"] = "payment", ["currency"] = "INR" };
            if (paymentId != null && paid.TryGetValue(paymentId, out long amount))
            {
                // Razorpay's fee (2%) includes its GST (18% of the fee).
                long tax = (long)Math.Round(amount * 0.02m * 0.18m);
                values["amount"] = amount;
                values["status"] = "captured";
                values["captured"] = true;
                values["fee"] = (long)Math.Round(amount * 0.02m) + tax;
                values["tax"] = tax;
            }
            else
            {
                values["amount"] = 0L;
                values["status"] = "failed";
                values["captured"] = false;
                values["fee"] = 0L;
                values["tax"] = 0L;
            }
            return new Payment { Attributes = new EntityAttributes(values) };
        }

        // For tests only: report this payment as captured for the given amount in paise.
        public static void MarkPaid(string paymentId, long amountInSubUnits)
        {
            paid[paymentId] = amountInSubUnits;
        }
    }
}
