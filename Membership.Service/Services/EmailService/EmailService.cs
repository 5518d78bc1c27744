/*
 * Sends HTML emails: a feedback request through a fixed SMTP host, and set-password and reset
 * messages through the current tenant's SMTP settings. The set-password and reset methods only
 * compose text and pass it to SendEmailAsync. SendEmailAsync wraps that text in an HTML page with
 * a greeting and closing. It then sends it using the tenant's address, host, port, SSL flag and
 * app password.
 */
using System.Net;
using System.Net.Mail;
using System.Text;
using Database.Data;
using Database.Data.DbTenant;
using Membership.ViewModel.Models;
using Microsoft.EntityFrameworkCore;

namespace Membership.Service.Services.EmailService;

public class EmailService(ApplicationIdentityDbContext context, ITenantGetter TenantGetter) : IEmailService
{
    /// <summary>
    /// Returns 1 once the message is handed to the SMTP server and 0 on any exception, so callers
    /// test the number rather than catching errors. The link is inserted into the HTML body as
    /// given.
    /// </summary>
    public async Task<int> SendEmail(string email, string link)
    {
        try
        {
            // Host and port are fixed here, unlike SendEmailAsync, which takes them from the
            // tenant.
            using var smtpClient = new SmtpClient("smtp.gmail.com", 587)
            {
                EnableSsl = true,
                UseDefaultCredentials = false
            };

            var mail = new MailMessage();
            mail.To.Add(email);
            mail.Body = @"<font face=""Verdana"" size=""2px"">Respected Sir/Madam,<br><br>We hope you enjoy the software and that you find it insightful and easy to use. Your feedback is very important to us as one of our preferred customers. We are constantly striving to provide a flawless experience for our customers, and your input helps us do so.<br><br>We’re committed to helping you use our software to its full potential so you can grow your business and that’s why we need your help.<br><br>We’d love to get your feedback on the service you received from our service person through a brief Questionnaire. <br><br>We want to be better, and your feedback helps us accomplish that. Please click on the link below to enter the feedback.<br><br>" + link + "<br><br><br>Thanks for your trust.<br><br>Service Manager<br>Northwind Systems Pvt. Ltd<br><br>Lakeside</font>";
            mail.Subject = "Reg - Feedback on Visit Service given at your place.";
            mail.BodyEncoding = Encoding.UTF8;
            mail.SubjectEncoding = Encoding.UTF8;
            mail.IsBodyHtml = true;

            await smtpClient.SendMailAsync(mail);

            return 1;
        }
        catch (Exception ex)
        {
            return 0;
        }
    }

    /// <summary>
    /// Builds the text from the address and link and leaves the sender, HTML wrapper and sending to
    /// SendEmailAsync.
    /// </summary>
    public async Task SendSetPasswordEmail(string email, string link)
    {
        string message = $@"
            Hi {email},

            Exciting news! You're all set to dive into northwind.example. Just one quick step: set up your password by clicking the link:<b>{link}</b>

            Remember, a strong password keeps things secure. Mix in uppercase and lowercase letters, numbers, and special characters.

            Need help? Contact us at support@northwind.example

            Thanks,
             Support Team";
        string subject = "Set Your Password";
        await SendEmailAsync(email, subject, message);
    }

    /// <summary>
    /// The link argument is shown to the user as the OTP, and sending works the same way as for the
    /// set-password mail.
    /// </summary>
    public async Task SendResetPasswordEmail(string email, string link)
    {
        string message = $@"
            Hi {email},

            To reset your password, please use the following OTP: <b>{link}</b>

            If you didn't request this, you can safely ignore this email. Someone else might have typed your email address by mistake.

            Thanks
             Support Team.";
        string subject = "Set Your Password";
        await SendEmailAsync(email, subject, message);
    }

    /// <summary>
    /// The tenant's sender address also serves as the SMTP user name, paired with the tenant's app
    /// password. Send errors are not caught and reach the caller.
    /// </summary>
    public async Task SendEmailAsync(string to, string subject, string body)
    {
        var email = TenantGetter.email;
        var smtp = TenantGetter.smtp;
        var appPassword = TenantGetter.appPassword;

        // The recipient address is used as the greeting name, and the body is inserted as raw
        // HTML.
        var html = $@"
            <html>
                <body style='font-family: Arial, sans-serif; font-size: 14px;'>
                    <p class=\""mb-2\"">Hi {to},</p>
                    {body}
                    <p class=\""mt-2\"">Thanks,<br/>Team Membership Registration</p>
                </body>
            </html>";

        MailMessage mm = new MailMessage();
        mm.From = new MailAddress(email);
        mm.Body = html;
        mm.Subject = subject;
        mm.BodyEncoding = Encoding.UTF8;
        mm.SubjectEncoding = Encoding.UTF8;
        mm.IsBodyHtml = true;
        mm.To.Add(to);

        using SmtpClient smtpClient = new SmtpClient(smtp)
        {
            UseDefaultCredentials = false,
            EnableSsl = TenantGetter.ssl,
            Port = TenantGetter.port,
            Credentials = new NetworkCredential(email, appPassword)
        };

        await smtpClient.SendMailAsync(mm);
    }
}
