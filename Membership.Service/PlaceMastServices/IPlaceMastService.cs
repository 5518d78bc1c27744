/*
 * Declares saving a place record from a TalukModel for a user.
 */
using Base.ViewModel.Entry;
using Membership.ViewModel.Models;

namespace Membership.Service.PlaceMastServices
{
    public interface IPlaceMastService
    {
        Task<EntryResponse> PostPlaceMast(TalukModel TalukModel, UserModel userModel);
    }
}
