/*
 * Resolves a CurrentUser asynchronously from an id string.
 */
using Membership.ViewModel.Models.Authentication;

namespace Membership.Service.CurrentUserServices
{
    public interface ICurrentUserService
    {
        Task<CurrentUser> GetCurrentUserById(string id);
    }
}
