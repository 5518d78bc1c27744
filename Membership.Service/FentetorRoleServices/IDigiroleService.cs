/*
 * Returns role options for a domain role id, for filling selection lists.
 */
using Membership.ViewModel.Models;
using System.Collections.Generic;

namespace Membership.Service.FentetorRoleServices
{
    public interface IDigiroleService
    {
        Task<IEnumerable<RoleTypeOptionsModel>> GetDigirolesByDomainroleidForOptions(string Domainroleid);

    }
}
