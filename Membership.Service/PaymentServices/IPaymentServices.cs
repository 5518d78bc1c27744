/*
 * Declares building Razorpay checkout options from a registration and fetching payment details
 * with a per-call key and secret.
 */
using Database.Core.Domain;
using Membership.ViewModel.Models;

namespace Membership.Service.PaymentServices
{
    public interface IPaymentServices
    {
       RazorPayOptionModel Payments(RegistrationModel registration);

        PaymentDet GetPaymentsDet(string PaymentId, string PaymentKey, string PaymentSecret);

        
    }
}
