/*
 * Adds a place record posted as a TalukModel by passing it, with the injected UserModel, to
 * IPlaceMastService, and returns the service's EntryResponse.
 */
using Base.ViewModel.Entry;
using Membership.Service.PlaceMastServices;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Mvc;

namespace Membership.Server.Controllers
{
    // Public registration adds an "UNKNOWN" village through it.
    [Route("api/PlaceMast/[action]")]
    public class PlaceMastController : ControllerBase
    {
        private readonly IPlaceMastService placeMastService;
        private readonly UserModel userModel;

        public PlaceMastController(IPlaceMastService placeMastService, UserModel userModel)
        {
            this.placeMastService = placeMastService;
            this.userModel = userModel;
        }

        /// <summary>
        /// No [Authorize] is set on this controller, so this action has no per-controller sign-in
        /// requirement.
        /// </summary>
        [HttpPost]
        public async Task<EntryResponse> PostPlaceMast([FromBody] TalukModel model) => await placeMastService.PostPlaceMast(model, userModel);
    }
}
