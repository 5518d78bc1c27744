/*
 * Builds, once per test collection, a dependency container wired like the server's service layer
 * on a PostgreSQL database. It first drops and recreates the target database, so tables follow the
 * current model. It then registers the four EF Core contexts on one connection string, together
 * with Identity, AutoMapper, the units of work and the services. Finally it runs DatabaseSetup
 * inside a scope. Tests make their own scopes from Services, so each scope gets its own contexts
 * and scoped objects while the database is shared. Configuration is an in-memory set holding only
 * the tenant's sdid and organisation name.
 */
using Database.Core.Main;
using Database.Data;
using Database.Data.DbTenant;
using Membership.Service.AcMastServices;
using Membership.Service.BillMastServices;
using Membership.Service.FentetorUserServices;
using Membership.Service.PartyMastServices;
using Membership.Service.PartyMastServices.Map;
using Membership.Service.Services.EmailService;
using Membership.Service.Services.SPService;
using Membership.Service.UnitOfWork;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Membership.Service.Tests
{
    // The services joined as the server joins them, on the database membership_test (env MEMBERSHIP_TEST_DB),
    // made afresh and set up by DatabaseSetup once for all tests.
    public class DatabaseFixture
    {
        public ServiceProvider Services { get; }

        public DatabaseFixture()
        {
            // Without the environment variable, it falls back to a local server on PostgreSQL's
            // default port.
            string connectionString = Environment.GetEnvironmentVariable("MEMBERSHIP_TEST_DB")
                ?? "Host=127.0.0.1;Port=5432;Database=membership_test;Username=postgres;Password=postgres";
            ModelConventions.UseLegacyTimestamps(); // before Npgsql first reads its switches
            // Each run begins on a fresh database, so it always has the tables of the current model.
            Npgsql.NpgsqlConnectionStringBuilder database = new Npgsql.NpgsqlConnectionStringBuilder(connectionString);
            // A database cannot be dropped or created while connected to it, so these commands run
            // on the postgres maintenance database. WITH (FORCE) ends other sessions still open on
            // the old database.
            using (Npgsql.NpgsqlConnection connection = new Npgsql.NpgsqlConnection(new Npgsql.NpgsqlConnectionStringBuilder(connectionString) { Database = "postgres" }.ConnectionString))
            {
                connection.Open();
                foreach (string sql in new[] { $"DROP DATABASE IF EXISTS {database.Database} WITH (FORCE)", $"CREATE DATABASE {database.Database}" })
                    new Npgsql.NpgsqlCommand(sql, connection).ExecuteNonQuery();
            }
            ServiceCollection services = new ServiceCollection();
            services.AddSingleton<IConfiguration>(new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string> { ["Tenant:sdid"] = "1", ["Tenant:OrgName"] = "Test" }).Build());
            services.AddDbContext<AcsampleDbContext>(o => o.UseNpgsql(connectionString));
            services.AddDbContext<SelsatraTestDbContext>(o => o.UseNpgsql(connectionString));
            services.AddDbContext<VelvevikDbContext>(o => o.UseNpgsql(connectionString));
            services.AddDbContext<ApplicationIdentityDbContext>(o => o.UseNpgsql(connectionString));
            services.AddLogging();
            services.AddIdentity<ApplicationUser, ApplicationRole>().AddEntityFrameworkStores<ApplicationIdentityDbContext>();
            services.AddScoped<ITenantGetter, TenantGetter>();
            // LoginModel is scoped, so values a test sets on it are shared by everything resolved
            // from that same scope.
            services.AddScoped<LoginModel>();
            services.AddAutoMapper(cfg => { }, typeof(PartyMastMap).Assembly);
            services.AddScoped<IAcMastUnitOfWork, AcMastUnitOfWork>();
            services.AddScoped<IBillMastUnitOfWork, BillMastUnitOfWork>();
            services.AddScoped<IDigiuserroleUnitOfWork, DigiuserroleUnitOfWork>();
            services.AddScoped<IFentetorUserUnitOfWork, FentetorUserUnitOfWork>();
            services.AddScoped<IOrderMastUnitOfWork, OrderMastUnitOfWork>();
            services.AddScoped<IPartyMastUnitOfWork, PartyMastUnitOfWork>();
            services.AddScoped<ISPService, Membership.Service.Services.SPService.SPService>();
            services.AddScoped<IEmailService, Membership.Service.Services.EmailService.EmailService>();
            services.AddScoped<IAcMastService, AcMastService>();
            services.AddScoped<IBillMastServices, Membership.Service.BillMastServices.BillMastServices>();
            services.AddScoped<IPartyMastService, PartyMastService>();
            services.AddScoped<IFentetorUserService, FentetorUserService>();
            // The provider must exist before setup, because DatabaseSetup is handed a scope's
            // provider to resolve what it needs.
            Services = services.BuildServiceProvider();

            using IServiceScope scope = Services.CreateScope();
            // Runs once per fixture. DatabaseTests calls it a second time to show it copes with
            // data it has already seeded.
            DatabaseSetup.Run(scope.ServiceProvider);
        }
    }

    /// <summary>
    /// Classes marked [Collection("Database")] share this one fixture, and xUnit runs the tests of
    /// a collection one after another.
    /// </summary>
    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture> { }
}
