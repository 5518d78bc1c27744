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
            DatabaseSetup.Run(scope.ServiceProvider);
        }

        [Fact]
        public async Task VillageView_NamesTheWholePlaceHierarchy()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            Village village = Assert.Single(await scope.ServiceProvider.GetRequiredService<IAcMastService>().GetVillageListAll("#PLACEV1"));
            Assert.Equal(("Manipal", "Udupi", "Udupi", "Karnataka", "India"),
                (village.PlaceName, village.Talukname, village.DistrictName, village.StateName, village.CountryName));
        }

        [Fact]
        public async Task PostAcMast_OpensAMemberAccountShownInMemberShipView()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            IAcMastService service = scope.ServiceProvider.GetRequiredService<IAcMastService>();
            string mobile = "9" + DateTime.UtcNow.Ticks.ToString()[^9..];
            AcMastModel model = new AcMastModel
            {
                EntryEnum = EntryEnum.Add,
                acMast = new AcMast { Name = "Test Member", MobileNo = mobile, PartyMastId = "T" + mobile, DesignationId = "#ITLIFE" }
            };
            var response = await service.PostAcMast(model, new UserModel { SDID = "1" });
            Assert.True(response.IsValid);

            MemberShipView view = await service.GetMemIdData(mobile, response.Id);
            Assert.Equal(response.Id, view.AcMastId);
            Assert.Equal("LM", view.Pfix);
            Assert.StartsWith("LM/", view.Account);
        }

        [Fact]
        public async Task DownloadId_RunsItsQuery()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            Assert.NotNull(await scope.ServiceProvider.GetRequiredService<IAcMastService>().DownloadId("9000000000", "123412341234"));
        }
    }
}
