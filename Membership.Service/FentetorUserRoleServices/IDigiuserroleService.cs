/*
 * Returns the role identifiers assigned to one user as strings.
 */
using Membership.ViewModel.Models;
using System.Collections.Generic;

namespace Membership.Service.FentetorUserRoleServices
{
    public interface IDigiuserroleService
    {
        Task<IEnumerable<string>> GetDigiuserroleByDigiuserId(string DigiuserId);
    }
}
