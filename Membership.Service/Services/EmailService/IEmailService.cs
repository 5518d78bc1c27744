/*
 * Declares general, set-password and reset-password emails; only SendEmail returns a result, as an
 * int.
 */
using System.Threading.Tasks;

namespace Membership.Service.Services.EmailService
{
    public interface IEmailService
    {
        Task<int> SendEmail(string email, string url);

        Task SendSetPasswordEmail(string email, string link);

        Task SendResetPasswordEmail(string email, string link);

        Task SendEmailAsync(string to, string subject, string body);
    }
}
