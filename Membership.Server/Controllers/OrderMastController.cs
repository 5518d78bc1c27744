/*
 * Accepts a posted payment order and hands it, with the injected UserModel, to IOrderMastService,
 * returning the service's EntryResponse.
 */
using Base.ViewModel.Entry;
using Membership.Service.OrderMastServices;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Mvc;

namespace Membership.Server.Controllers
{
    // Payment orders of the public registration and renewal.
    [Route("api/OrderMast/[action]")]
    public class OrderMastController : ControllerBase
    {
        private readonly IOrderMastService orderMastService;
        private readonly UserModel userModel;

        public OrderMastController(IOrderMastService orderMastService, UserModel userModel)
        {
            this.orderMastService = orderMastService;
            this.userModel = userModel;
        }

        /// <summary>
        /// The controller has no [Authorize] attribute, so this action carries no per-controller
        /// sign-in requirement.
        /// </summary>
        [HttpPost]
        public async Task<EntryResponse> PostOrderMast([FromBody] OrderMast model) => await orderMastService.PostOrderMast(model, userModel);
    }
}
