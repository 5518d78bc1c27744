/*
 * Serves staff user records under "FentetorUserApi/FentetorUser/" by forwarding each call to
 * IFentetorUserService; all three actions require a signed-in user.
 */
using Base.ViewModel.Entry;
using Membership.Service.FentetorUserServices;
using Membership.ViewModel;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Membership.Server.Controllers
{
    // Staff users as StaffUIService calls them (prefix "FentetorUserApi/").
    [Authorize]
    [Route("FentetorUserApi/FentetorUser/[action]")]
    public class FentetorUserApiController : ControllerBase
    {
        private readonly IFentetorUserService fentetorUserService;

        public FentetorUserApiController(IFentetorUserService fentetorUserService)
        {
            this.fentetorUserService = fentetorUserService;
        }

        /// <summary>
        /// The request's host (name and port) goes to the service along with the new user.
        /// </summary>
        [HttpPost]
        public async Task<EntryResponse> AddFentetorUser([FromBody] FentetorUserModel model) => await fentetorUserService.AddFentetorUser(model, Request.Host.Value);

        /// <summary>
        /// GridQuery.ToDataResult filters, sorts, counts and pages the service's query using the
        /// Radzen grid parameters.
        /// </summary>
        [HttpGet]
        public async Task<DataResult<FentetorUserGrid>> GetUserGrid() => (await fentetorUserService.GetUserGrid()).ToDataResult(Request.Query);

        [HttpGet("{Id}")]
        public async Task<FentetorUserModel> GetFentetorUserById(string Id) => await fentetorUserService.GetFentetorUserById(Id);
    }
}
