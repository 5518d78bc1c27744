/*
 * Builds Razorpay payment options and fetches payment details through IPaymentServices. The API
 * key and secret come from the configuration keys "Razorpay:Key" and "Razorpay:Secret".
 */
using Database.Core.Domain;
using Membership.Service.PaymentServices;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Mvc;

namespace Membership.Server.Controllers
{
    // Razorpay orders and payment details, with the key and secret from the settings.
    [Route("api/Payment/[action]")]
    public class PaymentController : ControllerBase
    {
        private readonly IPaymentServices paymentServices;
        private readonly IConfiguration configuration;

        public PaymentController(IPaymentServices paymentServices, IConfiguration configuration)
        {
            this.paymentServices = paymentServices;
            this.configuration = configuration;
        }

        [HttpPost]
        public RazorPayOptionModel Payments([FromBody] RegistrationModel model)
        {
            // Any key or secret the client put in the body is overwritten before the service runs;
            // a setting that is absent gives null.
            model.apiKey = configuration["Razorpay:Key"];
            model.apiSecret = configuration["Razorpay:Secret"];
            return paymentServices.Payments(model);
        }

        /// <summary>
        /// The payment id comes from the route, and the same key pair is passed to the service as
        /// arguments.
        /// </summary>
        [HttpGet("{PaymentId}")]
        public PaymentDet GetPaymentsDet(string PaymentId) => paymentServices.GetPaymentsDet(PaymentId, configuration["Razorpay:Key"], configuration["Razorpay:Secret"]);
    }
}
