/*
 * Defines the EF Core contexts and their mappings. DatabaseSetup creates missing tables from three
 * of them, and the unit-of-work classes hand them to services. Each context turns on Npgsql's
 * legacy timestamps in a static constructor. AcsampleDbContext, VelvevikDbContext and
 * SelsatraTestDbContext end OnModelCreating with UseClassNames, so their tables take class names.
 */
using Database.Core.Domain;
using Database.Core.Main;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using ConfigSub = Membership.ViewModel.Models.ConfigSub;

namespace Database.Data
{
    // All four contexts work on one PostgreSQL database. AcsampleDbContext holds every Database.Core.Domain
    // table and view; VelvevikDbContext maps a few of the same tables; SelsatraTestDbContext holds the staff
    // users (Database.Core.Main) and ApplicationIdentityDbContext the ASP.NET Core Identity tables.
    public class AcsampleDbContext : DbContext
    {
        /// <summary>
        /// A static constructor runs once per type before its first instance, so the switch is set
        /// before any timestamp is read. Each context repeats it so that whichever context is
        /// created first sets it.
        /// </summary>
        static AcsampleDbContext() => ModelConventions.UseLegacyTimestamps();

        public AcsampleDbContext(DbContextOptions<AcsampleDbContext> options) : base(options) { }

        /// <summary>
        /// DbSet property names such as partyMast do not name the tables; UseClassNames renames
        /// each table after its class, here PartyMast.
        /// </summary>
        public DbSet<AcMast> AcMast { get; set; }
        public DbSet<PartyMast> partyMast { get; set; }
        public DbSet<PartyExtra> partyExtra { get; set; }
        public DbSet<voucher> voucher { get; set; }
        public DbSet<OrderMast> OrderMast { get; set; }
        public DbSet<AreaMast> AreaMast { get; set; }
        public DbSet<AllMast> AllMast { get; set; }
        public DbSet<MemShipAcNoSetting> MemShipAcNoSetting { get; set; }
        public DbSet<ItMast> ITMast { get; set; }
        public DbSet<PartyAll> PartyAll { get; set; }
        public DbSet<SMSMast> SMSMast { get; set; }
        public DbSet<SMSLoc> SMSLoc { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Entities without a DbSet are registered here so they join the model and
            // DatabaseSetup creates their tables. They are read through Set<T>(), as Repository
            // does.
            modelBuilder.Entity<AcNoSec>();
            modelBuilder.Entity<ElementAc>();
            // Composite key, so Find needs all three values in this order: AcMastId, VcTypeId,
            // ITMastId.
            modelBuilder.Entity<TradeItConfig>().HasKey(i => new { i.AcMastId, i.VcTypeId, i.ITMastId });
            modelBuilder.Entity<PLCodeMast>();
            modelBuilder.Entity<UserConfigSub>();
            modelBuilder.Entity<LocSec>();
            modelBuilder.Entity<PinMast>();
            modelBuilder.Entity<placemast>();
            modelBuilder.Entity<NoMast>();
            modelBuilder.Entity<NoMastMask>();
            // NoMaskDet rows point to their NoMask through NoMaskId, and having no navigation
            // back, they are reached only through NoMask.NoMaskDet.
            modelBuilder.Entity<NoMask>().HasMany(i => i.NoMaskDet).WithOne().HasForeignKey(i => i.NoMaskId);

            // The foreign key PartyMastId sits on the dependent (PartyExtra, PhotoMast, address).
            // As each link is one-to-one, a party has at most one row of each.
            modelBuilder.Entity<PartyMast>().HasOne(i => i.PartyExtra).WithOne(i => i.partymast).HasForeignKey<PartyExtra>(i => i.PartyMastId);
            modelBuilder.Entity<PartyMast>().HasOne(i => i.PhotoMast).WithOne().HasForeignKey<PhotoMast>(i => i.PartyMastId);
            modelBuilder.Entity<PartyMast>().HasOne(i => i.address).WithOne().HasForeignKey<address>(i => i.PartyMastId);

            // Each of these four dependents holds BillMastId as its key to the bill, one row per
            // bill.
            modelBuilder.Entity<BillMast>().HasOne(i => i.BillAdd).WithOne().HasForeignKey<BillAdd>(i => i.BillMastId);
            modelBuilder.Entity<BillMast>().HasOne(i => i.ItRef_F).WithOne().HasForeignKey<ItRef_F>(i => i.BillMastId);
            modelBuilder.Entity<BillMast>().HasOne(i => i.BillPayMode).WithOne().HasForeignKey<BillPayMode>(i => i.BillMastId);
            modelBuilder.Entity<BillMast>().HasOne(i => i.NarrationX).WithOne().HasForeignKey<NarrationX>(i => i.BillMastId);
            // The one one-to-many link: a bill has any number of voucher rows sharing its
            // BillMastId.
            modelBuilder.Entity<BillMast>().HasMany(i => i.voucher).WithOne().HasForeignKey(i => i.BillMastId);

            // nameof keeps each view name equal to the class name, so renaming a class changes the
            // view EF reads, and the SQL scripts must follow.
            modelBuilder.Entity<MemberShipView>().HasNoKey().ToView(nameof(MemberShipView));
            modelBuilder.Entity<PartyAll>().HasNoKey().ToView(nameof(PartyAll));
            modelBuilder.Entity<Village>().HasNoKey().ToView(nameof(Village));
            modelBuilder.Entity<Country>().HasNoKey().ToView(nameof(Country));
            modelBuilder.Entity<State>().HasNoKey().ToView(nameof(State));
            modelBuilder.Entity<District>().HasNoKey().ToView(nameof(District));
            modelBuilder.Entity<Taluk>().HasNoKey().ToView(nameof(Taluk));

            // Must stay last, because it renames only entity types already in the model. An entity
            // registered after this call keeps EF's default table name.
            ModelConventions.UseClassNames(modelBuilder);
        }
    }

    // PlaceMastService's context: tables AcsampleDbContext also maps, so it has no create script of its own.
    public class VelvevikDbContext : DbContext
    {
        static VelvevikDbContext() => ModelConventions.UseLegacyTimestamps();

        public VelvevikDbContext(DbContextOptions<VelvevikDbContext> options) : base(options) { }

        /// <summary>
        /// Uses the same UseClassNames naming, so these entities map to the very tables
        /// AcsampleDbContext creates. A mapping change must be made in both contexts to keep them
        /// alike.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<placemast>();
            modelBuilder.Entity<MemShipAcNoSetting>();
            modelBuilder.Entity<UserConfigSub>();
            modelBuilder.Entity<LocSec>();

            ModelConventions.UseClassNames(modelBuilder);
        }
    }

    public class SelsatraTestDbContext : DbContext
    {
        static SelsatraTestDbContext() => ModelConventions.UseLegacyTimestamps();

        public SelsatraTestDbContext(DbContextOptions<SelsatraTestDbContext> options) : base(options) { }

        /// <summary>
        /// The tables are still named FentetorUser, FentetorUserRole, FentetorRole and
        /// FentetorHost, not after these DbSet names.
        /// </summary>
        public DbSet<FentetorUser> Digiusers { get; set; }
        public DbSet<FentetorUserRole> Digiuserrole { get; set; }
        public DbSet<FentetorRole> Digirole { get; set; }
        public DbSet<FentetorHost> Digihost { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // ConfigSub comes from the view-model assembly and, having no DbSet, is reached with
            // Set<ConfigSub>().
            modelBuilder.Entity<ConfigSub>().HasKey(i => i.ConfigSubID);

            ModelConventions.UseClassNames(modelBuilder);
        }
    }

    /// <summary>
    /// Does not override OnModelCreating or call UseClassNames, so the Identity tables keep
    /// IdentityDbContext's own names, such as AspNetUsers and AspNetRoles.
    /// </summary>
    public class ApplicationIdentityDbContext : IdentityDbContext<ApplicationUser, ApplicationRole, string>
    {
        static ApplicationIdentityDbContext() => ModelConventions.UseLegacyTimestamps();

        public ApplicationIdentityDbContext(DbContextOptions<ApplicationIdentityDbContext> options) : base(options) { }
    }
}
