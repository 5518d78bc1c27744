using Database.Core.Main;
using Membership.Service.Services.EmailService;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;

namespace Membership.Server.Controllers
{
    // Sign-in as the client's SecurityService and Login page call it (Radzen template style).
    [Route("Account/[action]")]
    public class AccountController : Controller
    {
        private readonly SignInManager<ApplicationUser> signInManager;
        private readonly UserManager<ApplicationUser> userManager;
        private readonly IEmailService emailService;

        public AccountController(SignInManager<ApplicationUser> signInManager, UserManager<ApplicationUser> userManager, IEmailService emailService)
        {
            this.signInManager = signInManager;
            this.userManager = userManager;
            this.emailService = emailService;
        }

        [HttpPost]
        public async Task<IActionResult> Login(string username, string password, string redirectUrl)
        {
            // An empty user name or password skips sign-in and gets the same error redirect as a
            // wrong password.
            if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
            {
                // The two false flags make the cookie non-persistent and keep failed attempts from
                // counting toward lockout.
                var result = await signInManager.PasswordSignInAsync(username, password, false, false);
                // Leading slashes and backslashes are trimmed before the target is appended to
                // "~/", e.g. "/members" gives "~/members". With no redirectUrl the user lands on
                // dashboard.
                if (result.Succeeded)
                    return Redirect("~/" + (string.IsNullOrEmpty(redirectUrl) ? "dashboard" : redirectUrl.TrimStart('/', '\\')));
            }
            // The message is escaped for the query string. redirectUrl is passed back so the next
            // attempt can go to the same target.
            var error = Uri.EscapeDataString("Invalid user or password");
            return Redirect(string.IsNullOrEmpty(redirectUrl) ? $"~/login?error={error}" : $"~/login?error={error}&redirectUrl={Uri.EscapeDataString(redirectUrl)}");
        }

        public async Task<IActionResult> Logout()
        {
            await signInManager.SignOutAsync();
            return Redirect("~/logout");
        }

        [HttpPost]
        public ApplicationAuthenticationState CurrentUser()
        {
            return new ApplicationAuthenticationState
            {
                IsAuthenticated = User.Identity.IsAuthenticated,
                Name = User.Identity.Name,
                Claims = User.Claims.Select(c => new ClaimValue { Type = c.Type, Value = c.Value })
            };
        }

        [HttpPost]
        [Authorize]
        public async Task<IActionResult> ChangePassword(string oldPassword, string newPassword)
        {
            if (string.IsNullOrEmpty(oldPassword) || string.IsNullOrEmpty(newPassword))
                return BadRequest("Invalid password");

            // GetUserAsync finds the user by the "id" claim set up in Program.
            var user = await userManager.GetUserAsync(User);
            var result = await userManager.ChangePasswordAsync(user, oldPassword, newPassword);
            if (result.Succeeded)
                return Ok();
            return BadRequest(string.Join(", ", result.Errors.Select(e => e.Description)));
        }

        // Sets a new password, then mails it to the user (IEmailService.SendResetPasswordEmail).
        [HttpPost]
        public async Task<IActionResult> ResetPassword(string userName)
        {
            var user = await userManager.FindByEmailAsync(userName ?? ""); // the reset dialog sends the user's e-mail
            if (user == null)
                return BadRequest("Invalid user name.");

            // The "Mb#1" prefix gives an upper case letter, a lower case letter, a symbol and a
            // digit, whatever the GUID part holds. With 9 hex characters that makes 13 in all.
            var newPassword = "Mb#1" + Guid.NewGuid().ToString("N")[..9];
            // A reset token lets the password be replaced without the old one.
            var token = await userManager.GeneratePasswordResetTokenAsync(user);
            var result = await userManager.ResetPasswordAsync(user, token, newPassword);
            if (!result.Succeeded)
                return BadRequest(string.Join(", ", result.Errors.Select(e => e.Description)));
            // The mail goes out only after the reset has succeeded.
            await emailService.SendResetPasswordEmail(user.Email, newPassword);
            return Ok();
        }
    }
}
