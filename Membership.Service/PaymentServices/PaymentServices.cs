/*
 * Creates a Razorpay order for a registration's amount and builds the checkout options a client
 * needs to open that payment. It also reads the tax and fee of a completed payment. Payments
 * passes the registration's own API key and secret to CreateOrder, then copies the returned order
 * id and the tenant's organisation name into the option model. Each Razorpay call builds its own
 * client from the credentials it is given.
 */
using AutoMapper;
using Membership.Service.Services.SPService;
using Membership.ViewModel.Models;
using System;
using System.Collections.Generic;
using RazorpayOrder = Razorpay.Api.Order;
using Database.Core.Domain;
using Base.ViewModel.Entry;
using Database.Data.DbTenant;

namespace Membership.Service.PaymentServices
{
    public class PaymentServices : IPaymentServices
    {
        private readonly ISPService SPService;
        private readonly ITenantGetter TenantGetter;
        private IMapper Mapper { get; set; }

        private string RName = string.Empty;
        private string RDescription = string.Empty;
        public PaymentServices(ISPService sPService, IMapper mapper, ITenantGetter TenantGetter)
        {
            SPService = sPService;
            Mapper = mapper;
            this.TenantGetter = TenantGetter;
        }

        /// <summary>
        /// Creates the Razorpay order first, then returns the options a checkout page needs, so the
        /// order id in the result is the one the later payment refers to. Currency is fixed to INR,
        /// and payment_capture 1 asks Razorpay to capture the payment automatically.
        /// </summary>
        public RazorPayOptionModel Payments(RegistrationModel registration)
        {
            EntryResponse entry = new EntryResponse();

            var order = new OrderModel
            {
                OrderAmount = registration.Amount,
                Currency = "INR",
                Payment_Capture = 1,
                Notes = new Dictionary<string, string>
                    {
                        { "note 1", "first note while creating order" },
                    }
            };

            order.apiKey = registration.apiKey;
            order.apiSecret = registration.apiSecret;
            string RazOrderId = CreateOrder(order);

            // The amount comes from the order model's subunit value, so it matches exactly what
            // was sent when the order was created.
            var rzpOptions = new RazorPayOptionModel
            {
                Key = registration.apiKey,
                AmountInSubUnits = order.OrderAmountInSubUnits,
                Currency = order.Currency,
                Name = TenantGetter.OrgName,
                Description = "Membership",
                ImageLogUrl = "",
                OrderId = RazOrderId,
                ProfileName = registration.Name,
                ProfileContact = registration.Mobile,
                ProfileEmail = registration.Email,
                Notes = new Dictionary<string, string>
                    {
                        { "note 1", "this is a payment note" },
                    }
            };
            entry.IsValid = true;
            entry.Id = rzpOptions.OrderId;
             
            return rzpOptions;
        }

        /// <summary>
        /// Posts the order with a client built from the order's key and secret and returns the id
        /// attribute of the created order. Any client or network error reaches Payments unchanged.
        /// </summary>
        private static string CreateOrder(OrderModel order)
        {
            try
            {
                var client = new Razorpay.Api.RazorpayClient(order.apiKey, order.apiSecret);

                Dictionary<string, object> options = new Dictionary<string, object>();
                options.Add("amount", order.OrderAmountInSubUnits); // amount is in currency subunits.
                options.Add("currency", order.Currency);
                options.Add("payment_capture", order.Payment_Capture);
                options.Add("notes", order.Notes);

                RazorpayOrder orderResult = client.Order.Create(options);
                return orderResult.Attributes["id"].ToString();
                
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Fetches one payment by id. Tax and fee arrive in currency subunits, so each is divided
        /// by 100: a fee of 236 and tax of 36 give fee 2.36, tax 0.36 and TotalAmt 2.72.
        /// </summary>
        public PaymentDet GetPaymentsDet(string PaymentId, string PaymentKey, string PaymentSecret)
        {
            PaymentDet paymentDet = new PaymentDet();
            var client = new Razorpay.Api.RazorpayClient(PaymentKey, PaymentSecret);
            
            Razorpay.Api.Payment payment = client.Payment.Fetch(PaymentId); 
            paymentDet.tax = payment.Attributes.tax / 100m;
            paymentDet.fee = payment.Attributes.fee / 100m;
            paymentDet.TotalAmt = paymentDet.tax + paymentDet.fee;

            return paymentDet;
        }
    }
}
