/*
 * Returns the role ids assigned to one user, read through the user-role unit of work as an
 * untracked query.
 */
using Membership.Service.UnitOfWork;
using Microsoft.EntityFrameworkCore;

namespace Membership.Service.FentetorUserRoleServices;

public class DigiuserroleService : IDigiuserroleService
{
    private readonly IDigiuserroleUnitOfWork DigiuserroleUnitOfWork;
    public DigiuserroleService(IDigiuserroleUnitOfWork DigiuserroleUnitOfWork)
    {
        this.DigiuserroleUnitOfWork = DigiuserroleUnitOfWork;
    }

    public async Task<IEnumerable<string>> GetDigiuserroleByDigiuserId(string DigiuserId)
    {
        // The query runs when the caller enumerates it. A user with no role rows yields an empty
        // sequence.
        var roleIds = DigiuserroleUnitOfWork.Digiuserrole.AsNoTracking().Where(du => du.FentetorUserid == DigiuserId).Select(du => du.FentetorRoleId);
        return await Task.FromResult(roleIds.AsQueryable());
    }
}
