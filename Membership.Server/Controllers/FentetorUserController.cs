/*
 * Exposes staff user endpoints, listing, creating, updating and deleting Identity roles and users
 * through RoleManager and UserManager. Lists come back as ODataServiceResult with Count equal to
 * the full list. Users pass through Plain before leaving the server, and Identity refusals become
 * 400 responses. It also lets anonymous callers check a payment signature against the secret
 * stored for the request's host, and passes configuration rows through from IFentetorUserService.
 */
using Database.Core.Main;
using Database.Data;
using Membership.Service.FentetorUserServices;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Radzen;
using System.Text;

namespace Membership.Server.Controllers
{
    // api/FentetorUser: UIServices/StaffUIService calls, and the Identity users and roles of SecurityService
    // (Radzen template style: OData-shaped lists and "('id')" keys).
    [Authorize]
    [Route("api/FentetorUser")]
    public class FentetorUserController : ControllerBase
    {
        private readonly IFentetorUserService fentetorUserService;
        private readonly UserManager<ApplicationUser> userManager;

        public FentetorUserController(IFentetorUserService fentetorUserService, UserManager<ApplicationUser> userManager)
        {
            this.fentetorUserService = fentetorUserService;
            this.userManager = userManager;
        }

        [HttpGet("GetConfigSub")]
        public List<ConfigSub> GetConfigSub() => fentetorUserService.GetConfigSub();

        // The payment page asks whether Razorpay's signature of orderId|paymentId is right; the secret stays here.
        [AllowAnonymous]
        [HttpGet("GetPaymtSecret")]
        public async Task<bool> GetPaymtSecret(string orderId, string paymentId, string signature) =>
            CalculateSHA256(orderId + "|" + paymentId, (await fentetorUserService.GetPaymtSecret(Request.Host.Host)).PaymentSecret) == signature;

        /// <summary>
        /// Returns the HMAC-SHA256 of text keyed with secret as lowercase hex, two digits per byte
        /// (64 characters). GetPaymtSecret compares this with the signature by exact string
        /// equality.
        /// </summary>
        private static string CalculateSHA256(string text, string secret)
        {
            // On .NET Core and later Encoding.Default is UTF-8, so both strings are hashed as
            // UTF-8 bytes.
            Encoding enc = Encoding.Default;
            byte[] baText2BeHashed = enc.GetBytes(text),
                   baSalt = enc.GetBytes(secret);
            System.Security.Cryptography.HMACSHA256 hasher = new System.Security.Cryptography.HMACSHA256(baSalt);
            byte[] baHashedText = hasher.ComputeHash(baText2BeHashed);
            return string.Join("", baHashedText.ToList().Select(b => b.ToString("x2")).ToArray());
        }

        [HttpGet("ApplicationRoles")]
        public ODataServiceResult<ApplicationRole> GetRoles([FromServices] RoleManager<ApplicationRole> roleManager)
        {
            // Loads every role with no paging, so Count is just the number returned.
            var roles = roleManager.Roles.ToList();
            return new ODataServiceResult<ApplicationRole> { Count = roles.Count, Value = roles };
        }

        [HttpPost("ApplicationRoles")]
        public async Task<IActionResult> CreateRole([FromBody] ApplicationRole role, [FromServices] RoleManager<ApplicationRole> roleManager)
        {
            var result = await roleManager.CreateAsync(role);
            return result.Succeeded ? Ok(role) : Error(result);
        }

        [HttpDelete("ApplicationRoles('{id}')")]
        public async Task<IActionResult> DeleteRole(string id, [FromServices] RoleManager<ApplicationRole> roleManager)
        {
            var role = await roleManager.FindByIdAsync(id);
            if (role == null)
                return NotFound();
            var result = await roleManager.DeleteAsync(role);
            // Here a failed delete returns Identity's error list as is, not the {error:{message}}
            // shape that Error builds.
            return result.Succeeded ? NoContent() : BadRequest(result.Errors);
        }

        [HttpGet("GetUserGrid")]
        public ODataServiceResult<ApplicationUser> GetUsers()
        {
            // ToList runs the database query first, so Plain, an ordinary C# method, is applied in
            // memory.
            var users = userManager.Users.OrderBy(u => u.UserName).ToList().Select(Plain).ToList();
            return new ODataServiceResult<ApplicationUser> { Count = users.Count, Value = users };
        }

        [HttpPost("ApplicationUsers")]
        public async Task<IActionResult> CreateUser([FromBody] ApplicationUser user)
        {
            // Identity needs a user name, so a body with only an email uses the email as user
            // name.
            user.UserName ??= user.Email;
            // The password comes from the body; if creation fails no role is added and Error
            // reports Identity's messages.
            var result = await userManager.CreateAsync(user, user.Password);
            if (result.Succeeded)
            {
                result = await userManager.AddToRoleAsync(user, "Staff");
                // If the Staff role cannot be added, the new user is removed again. The caller
                // sees the role failure, not the delete's result.
                if (!result.Succeeded)
                    await userManager.DeleteAsync(user); // no staff login without its role
            }
            return result.Succeeded ? Ok(Plain(user)) : Error(result);
        }

        // Removes the Identity user and the staff (Digiusers) rows made for it by AddFentetorUser.
        [HttpDelete("ApplicationUsers('{id}')")]
        public async Task<IActionResult> DeleteUser(string id, [FromServices] SelsatraTestDbContext context)
        {
            var user = await userManager.FindByIdAsync(id);
            if (user == null)
                return NotFound();
            // The Identity user is deleted first; if that fails, the staff rows are left
            // untouched.
            var result = await userManager.DeleteAsync(user);
            if (!result.Succeeded)
                return BadRequest(string.Join(", ", result.Errors.Select(e => e.Description)));
            // staffIds stays a query, so it becomes a subquery in the next delete. It must run
            // before the Digiusers rows it reads are removed.
            var staffIds = context.Digiusers.Where(i => i.AspNetUsersID == id).Select(i => i.Id);
            // Role rows go before the Digiusers rows they point to through FentetorUserid.
            // ExecuteDeleteAsync deletes in the database without loading entities.
            await context.Digiuserrole.Where(i => staffIds.Contains(i.FentetorUserid)).ExecuteDeleteAsync();
            await context.Digiusers.Where(i => i.AspNetUsersID == id).ExecuteDeleteAsync();
            return NoContent();
        }

        [HttpGet("GetFentetorUser/{id}")]
        public async Task<IActionResult> GetUser(string id)
        {
            var user = await userManager.FindByIdAsync(id);
            return user == null ? NotFound() : Ok(Plain(user));
        }

        [HttpPatch("ApplicationUsers('{id}')")]
        public async Task<IActionResult> UpdateUser(string id, [FromBody] ApplicationUser data)
        {
            var user = await userManager.FindByIdAsync(id);
            if (user == null)
                return NotFound();
            // Name is always copied, so a body without it clears the name; Email and PhoneNumber
            // keep their old values when sent as null.
            user.Name = data.Name;
            user.Email = data.Email ?? user.Email;
            user.PhoneNumber = data.PhoneNumber ?? user.PhoneNumber;
            var result = await userManager.UpdateAsync(user);
            return result.Succeeded ? Ok(Plain(user)) : Error(result);
        }

        // Identity's refusal in the shape Radzen's ReadAsync reads: {"error":{"message":...}}.
        private IActionResult Error(IdentityResult result) =>
            BadRequest(new { error = new { message = string.Join(", ", result.Errors.Select(e => e.Description)) } });

        // What the client sees of a user: no password hash or stamps.
        private static ApplicationUser Plain(ApplicationUser u) => new ApplicationUser { Id = u.Id, UserName = u.UserName, Email = u.Email, Name = u.Name, PhoneNumber = u.PhoneNumber };
    }
}
