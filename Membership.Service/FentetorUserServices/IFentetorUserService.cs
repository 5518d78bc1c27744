/*
 * Declares user creation tied to a host address, a user grid as IQueryable, lookup by id, config
 * rows, and a FentetorHost lookup by host string.
 */
using Base.ViewModel.Entry;
using Database.Core.Main;
using Membership.ViewModel.Models;

namespace Membership.Service.FentetorUserServices
{
    public interface IFentetorUserService
    {
        Task<EntryResponse> AddFentetorUser(FentetorUserModel model, string hostAddress);

        Task<IQueryable<FentetorUserGrid>> GetUserGrid();
        Task<FentetorUserModel> GetFentetorUserById(string Id);

        List<ConfigSub> GetConfigSub();
        Task<FentetorHost> GetPaymtSecret(string currentHost);
    }
}
