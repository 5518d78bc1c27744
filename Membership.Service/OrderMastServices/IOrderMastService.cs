/*
 * Declares order posting plus synchronous config and location-section lists and an account-number
 * setting lookup.
 */
using Base.ViewModel.Entry;
using Membership.ViewModel.Models;

namespace Membership.Service.OrderMastServices
{
    public interface IOrderMastService
    {
        Task<EntryResponse> PostOrderMast(OrderMast OrderMastModel, UserModel userModel);


        List<UserConfigSub> GetUserConfigSub();

        /// <summary>
        /// Same signature as IPartyMastService.GetMemShipAcNoSetting, keyed by item, Sdid and
        /// action code.
        /// </summary>
        Task<MemShipAcNoSetting> GetMemShipAcNoSetting(string ITMastId, string Sdid, short ActionCode);

        List<LocSec> GetLocSec();
    }
}
