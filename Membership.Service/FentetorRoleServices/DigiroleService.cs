/*
 * Reads the role options for one domain role straight from the database context and turns them
 * into option models for selection lists.
 */
using Database.Core.Main;
using Database.Data;

using Membership.Service.UnitOfWork;
using Membership.ViewModel.Models;
using Microsoft.EntityFrameworkCore;


namespace Membership.Service.FentetorRoleServices
{
    public class DigiroleService : IDigiroleService
    {

        private readonly IDigiroleUnitOfWork DigiroleUnitOfWork;
        private readonly SelsatraTestDbContext context;
        public DigiroleService(
             SelsatraTestDbContext context)
        {
            this.context = context;
        }
        public async Task<IEnumerable<RoleTypeOptionsModel>> GetDigirolesByDomainroleidForOptions(string Domainroleid)
        {
            // Only rows with SDID "1" and app id "PMA" qualify. RoleName fills both RoleName and
            // DisplayName, and the rows are sorted by that name. The query runs when the caller
            // enumerates it.
            return context.Digirole.AsNoTracking().Where(i => i.DomainRoleID == Domainroleid && i.SDID == "1" && i.FentetorAppid == "PMA").Select(Digirole => new RoleTypeOptionsModel
            {
                FentetorRoleId = Digirole.Id,
                RoleName = Digirole.RoleName,
                DisplayName = Digirole.RoleName,
            }).AsQueryable().OrderBy(i => i.RoleName);
        }

    }
}
