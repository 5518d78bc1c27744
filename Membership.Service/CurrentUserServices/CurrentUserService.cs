/*
 * Builds the CurrentUser for a staff login from two stores. Identity's UserManager finds the user
 * by id, then the Digiusers row whose AspNetUsersID equals that id is read without tracking and
 * merged in. An unknown id returns a CurrentUser with IsValid false and every other field left at
 * its default.
 */
using Database.Core.Main;
using Database.Data;
using Membership.ViewModel.Models.Authentication;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;

namespace Membership.Service.CurrentUserServices
{
    // The signed-in staff user: the Identity user of that id and the staff row (Digiusers) linked to it.
    public class CurrentUserService : ICurrentUserService
    {
        private readonly UserManager<ApplicationUser> userManager;
        private readonly SelsatraTestDbContext context;

        public CurrentUserService(UserManager<ApplicationUser> userManager, SelsatraTestDbContext context)
        {
            this.userManager = userManager;
            this.context = context;
        }

        public async Task<CurrentUser> GetCurrentUserById(string id)
        {
            var user = await userManager.FindByIdAsync(id);
            if (user == null)
                return new CurrentUser { IsValid = false };

            // A missing Digiusers row is allowed: sdid, locid and tenantid stay null, and name
            // falls back to the Identity user's Name, then to UserName.
            var digiuser = await context.Digiusers.AsNoTracking().FirstOrDefaultAsync(i => i.AspNetUsersID == id);
            return new CurrentUser
            {
                IsValid = true,
                Id = user.Id,
                userid = user.Id,
                UserType = UserType.Staff,
                name = digiuser?.Name ?? user.Name ?? user.UserName,
                username = user.UserName,
                email = user.Email,
                sdid = digiuser?.SDID,
                locid = digiuser?.HomeLocid,
                tenantid = digiuser?.TenantId,
            };
        }
    }
}
