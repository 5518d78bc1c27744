using Membership.Service.CurrentUserServices;
using Membership.ViewModel.Models.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Membership.Server.Controllers
{
    [Authorize]
    [Route("api/Currentuser/[action]")]
    public class CurrentuserController : ControllerBase
    {
        private readonly ICurrentUserService currentUserService;

        public CurrentuserController(ICurrentUserService currentUserService)
        {
            this.currentUserService = currentUserService;
        }

        // The signed-in user's id is the "id" claim (Program.cs sets it as the Identity user id claim).
        [HttpGet]
        public async Task<CurrentUser> GetCurrentUser() => await currentUserService.GetCurrentUserById(User.FindFirst("id")?.Value);
    }
}
