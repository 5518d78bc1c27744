/*
 * Groups repositories by context: each unit-of-work class builds its repositories over the one
 * context it is given. Complete saves every change pending on that context at once. Units holding
 * the same context instance share its change tracker, so Complete on one also saves changes staged
 * through another.
 */
using Database.Core.Domain;
using Database.Core.Main;
using Membership.Service.UnitOfWork;
using Microsoft.EntityFrameworkCore;

namespace Database.Data
{
    // Each unit of work saves the request's own (scoped) context, so a transaction a service opens on that
    // context covers the save. The context belongs to the DI scope, which disposes it.
    public abstract class UnitOfWorkBase : IDisposable
    {
        private readonly DbContext context;

        protected UnitOfWorkBase(DbContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Returns the number of rows written. If a write fails, SaveChanges throws and the pending
        /// changes stay tracked.
        /// </summary>
        public int Complete() => context.SaveChanges();

        /// <summary>
        /// Disposing a unit leaves its context open, so other units in the same scope can keep
        /// using it.
        /// </summary>
        public void Dispose() { }
    }

    public class AcMastUnitOfWork : UnitOfWorkBase, IAcMastUnitOfWork
    {
        public AcMastUnitOfWork(AcsampleDbContext context) : base(context)
        {
            acMast = new Repository<AcMast>(context);
        }

        public IRepository<AcMast> acMast { get; }
    }

    public class BillMastUnitOfWork : UnitOfWorkBase, IBillMastUnitOfWork
    {
        public BillMastUnitOfWork(AcsampleDbContext context) : base(context)
        {
            BillMast = new Repository<BillMast>(context);
        }

        public IRepository<BillMast> BillMast { get; }
    }

    public class OrderMastUnitOfWork : UnitOfWorkBase, IOrderMastUnitOfWork
    {
        public OrderMastUnitOfWork(AcsampleDbContext context) : base(context)
        {
            OrderMast = new Repository<OrderMast>(context);
        }

        public IRepository<OrderMast> OrderMast { get; }
    }

    public class PartyMastUnitOfWork : UnitOfWorkBase, IPartyMastUnitOfWork
    {
        public PartyMastUnitOfWork(AcsampleDbContext context) : base(context)
        {
            partyMast = new Repository<PartyMast>(context);
            // Both repositories share one context, so a party and an account added together are
            // written by a single Complete.
            AcMast = new Repository<AcMast>(context);
        }

        public IRepository<PartyMast> partyMast { get; }
        public IRepository<AcMast> AcMast { get; }
    }

    public class PlaceMastUnitOfWork : UnitOfWorkBase, IPlaceMastUnitOfWork
    {
        /// <summary>
        /// Built on VelvevikDbContext, so its Complete does not save changes staged through units
        /// built on AcsampleDbContext, even for the same table.
        /// </summary>
        public PlaceMastUnitOfWork(VelvevikDbContext context) : base(context)
        {
            PlaceMast = new Repository<placemast>(context);
        }

        public IRepository<placemast> PlaceMast { get; }
    }

    public class DigiuserroleUnitOfWork : UnitOfWorkBase, IDigiuserroleUnitOfWork
    {
        public DigiuserroleUnitOfWork(SelsatraTestDbContext context) : base(context)
        {
            Digiuserrole = new Repository<FentetorUserRole>(context);
        }

        public IRepository<FentetorUserRole> Digiuserrole { get; }
    }

    // Its repository is typed on the view model, as IFentetorUserUnitOfWork declares; nothing queries it.
    public class FentetorUserUnitOfWork : UnitOfWorkBase, IFentetorUserUnitOfWork
    {
        public FentetorUserUnitOfWork(SelsatraTestDbContext context) : base(context)
        {
            digiuser = new Repository<Membership.ViewModel.Models.FentetorUser>(context);
        }

        public IRepository<Membership.ViewModel.Models.FentetorUser> digiuser { get; }
    }

    public class DigiroleUnitOfWork : UnitOfWorkBase, IDigiroleUnitOfWork
    {
        /// <summary>
        /// Holds no repository. Complete still saves whatever is pending on the
        /// SelsatraTestDbContext it is given.
        /// </summary>
        public DigiroleUnitOfWork(SelsatraTestDbContext context) : base(context) { }
    }
}
