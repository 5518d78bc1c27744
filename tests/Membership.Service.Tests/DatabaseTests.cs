/*
 * Checks the service layer on the fixture's seeded database. It covers whether setup can be
 * repeated, whether a view resolves a place's full hierarchy, and how AcMastService opens
 * accounts, updates a pending one and finds card data. Each test works in its own scope. The
 * account tests build mobile numbers from the clock's tick count so their rows stay apart from
 * those of other tests and runs.
 */
using Base.ViewModel;
using Database.Data;
using Membership.Service.AcMastServices;
using Membership.ViewModel.Models;
using Microsoft.Extensions.DependencyInjection;

namespace Membership.Service.Tests
{
    // Setup, views and raw SQL through AcMastService.
    [Collection("Database")]
    public class DatabaseTests
    {
        private readonly DatabaseFixture fixture;

        public DatabaseTests(DatabaseFixture fixture) => this.fixture = fixture;

        [Fact]
        public void DatabaseSetup_CanRunAgain()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            // Setup must cope with the data it seeded before; the test passes if no exception is
            // thrown.
            DatabaseSetup.Run(scope.ServiceProvider);
        }

        [Fact]
        public async Task VillageView_NamesTheWholePlaceHierarchy()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            // Exactly one row comes back for the seeded village, with the names of every parent
            // level filled in.
            Village village = Assert.Single(await scope.ServiceProvider.GetRequiredService<IAcMastService>().GetVillageListAll("#PLACEV1"));
            Assert.Equal(("Manipal", "Udupi", "Udupi", "Karnataka", "India"),
                (village.PlaceName, village.Talukname, village.DistrictName, village.StateName, village.CountryName));
        }

        [Fact]
        public async Task PostAcMast_OpensAMemberAccountShownInMemberShipView()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            IAcMastService service = scope.ServiceProvider.GetRequiredService<IAcMastService>();
            // A 9 followed by the last nine digits of the tick count gives a ten-digit mobile;
            // ticks ending 123456789 give 9123456789.
            string mobile = "9" + DateTime.UtcNow.Ticks.ToString()[^9..];
            AcMastModel model = new AcMastModel
            {
                EntryEnum = EntryEnum.Add,
                acMast = new AcMast { Name = "Test Member", MobileNo = mobile, PartyMastId = "T" + mobile, DesignationId = "#ITLIFE" }
            };
            // SDID 1 is the tenant set in the fixture's configuration.
            var response = await service.PostAcMast(model, new UserModel { SDID = "1" });
            Assert.True(response.IsValid);

            // The view finds the new account by mobile and id, and the Life designation gives it
            // the LM prefix.
            MemberShipView view = await service.GetMemIdData(mobile, response.Id);
            Assert.Equal(response.Id, view.AcMastId);
            Assert.Equal("LM", view.Pfix);
            Assert.StartsWith("LM/", view.Account);
        }

        // The pending list's "Continue" after a plan change: the party has its old (closed) account and the new one.
        [Fact]
        public async Task UpdatePending_PartyWithTwoAccounts_UpdatesTheLatest()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            IAcMastService service = scope.ServiceProvider.GetRequiredService<IAcMastService>();
            // The 8 prefix keeps these numbers apart from the 9-prefixed ones, even when the tick
            // suffix repeats.
            string mobile = "8" + DateTime.UtcNow.Ticks.ToString()[^9..];
            AcMast acMast = new AcMast { Name = "Two Accounts", MobileNo = mobile, PartyMastId = "T" + mobile, DesignationId = "#ITANNUAL" };
            string first = (await service.PostAcMast(new AcMastModel { EntryEnum = EntryEnum.Add, acMast = acMast }, new UserModel { SDID = "1" })).Id;
            acMast.DesignationId = "#ITLIFE";
            // The second post changes only the plan, and it must open a separate account, which
            // the inequality below checks.
            string latest = (await service.PostAcMast(new AcMastModel { EntryEnum = EntryEnum.Add, acMast = acMast }, new UserModel { SDID = "1" })).Id;
            Assert.NotEqual(first, latest);

            using IServiceScope next = fixture.Services.CreateScope(); // the page's next request
            // Only the party id and the plan are given, and the service must pick the newer of the
            // party's two accounts.
            var response = await next.ServiceProvider.GetRequiredService<IAcMastService>().UpdatePending(new AcMastModel { acMast = new AcMast { PartyMastId = "T" + mobile, DesignationId = "#ITLIFE" } }, new UserModel { SDID = "1" });
            Assert.Equal((true, latest), (response.IsValid, response.Id));
        }

        [Fact]
        public async Task DownloadId_RunsItsQuery()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            // The assertion needs only a non-null result, not any rows.
            Assert.NotNull(await scope.ServiceProvider.GetRequiredService<IAcMastService>().DownloadId("9000000000", "123412341234"));
        }

        [Fact]
        public async Task DownloadId_KeepsTheSecondAddressLine()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            // One tick suffix feeds the bill id, the mobile and the AdharNo, so they belong
            // together and differ between runs.
            string digits = DateTime.UtcNow.Ticks.ToString()[^9..], id = "DL" + digits;
            AcsampleDbContext context = scope.ServiceProvider.GetRequiredService<AcsampleDbContext>();
            // The bill and its address row are written straight through the context, bypassing the
            // services. DownloadId must then find them by mobile and AdharNo and return both
            // address lines.
            context.Add(new Database.Core.Domain.BillMast { BillMastId = id, BillAdd = new Database.Core.Domain.BillAdd { BillAddId = id + "_1", MobileNo1 = "9" + digits, AdharNo = "7" + digits, Add1 = "Tiger Circle", Add2 = "Near Bus Stand" } });
            context.SaveChanges();
            AcMast card = Assert.Single(await scope.ServiceProvider.GetRequiredService<IAcMastService>().DownloadId("9" + digits, "7" + digits));
            Assert.Equal(("Tiger Circle", "Near Bus Stand"), (card.Add1, card.Add2));
        }
    }
}
