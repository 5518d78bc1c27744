using Membership.Service.FentetorRoleServices;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Membership.Server.Controllers
{
    // Role options of the staff user form (prefix "FentetorRoleApi/"). The client sends no domain role:
    // staff users are made in the Identity role "Staff", and their roles are the Digirole rows of that domain role.
    [Authorize]
    [Route("FentetorRoleApi/FentetorRole/[action]")]
    public class FentetorRoleApiController : ControllerBase
    {
        private readonly IDigiroleService digiroleService;

        public FentetorRoleApiController(IDigiroleService digiroleService)
        {
            this.digiroleService = digiroleService;
        }

        [HttpGet]
        public async Task<IEnumerable<RoleTypeOptionsModel>> GetDigirolesByDomainroleidForOptions() => await digiroleService.GetDigirolesByDomainroleidForOptions("Staff");
    }
}
