/*
 * Exercises the membership registration services against the shared database fixture, and each
 * test opens its own DI scope to resolve the services and database contexts it uses. Mobile
 * numbers, Aadhaar numbers and ids are cut from the tail of the current UTC tick count, so rows
 * left by earlier runs in the same database do not clash. Parties are created the way the page
 * does it: the blank model from id "-1" is filled in and posted. Later tests build cash bills,
 * member accounts, orders and places on top of such parties. The tenant tests seed settings rows
 * under a fresh tenant id and build the services by hand with a TenantGetter read from in-memory
 * configuration.
 */
using AutoMapper;
using Base.ViewModel;
using Database.Data;
using Database.Data.DbTenant;
using Membership.Service.AcMastServices;
using Membership.Service.BillMastServices;
using Membership.Service.OrderMastServices;
using Membership.Service.PartyMastServices;
using Membership.Service.PlaceMastServices;
using Membership.Service.Services.SPService;
using Membership.Service.UnitOfWork;
using Membership.ViewModel.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Membership.Service.Tests
{
    // Registration through the services in the order the registration page calls them: the party, its cash bill,
    // the member account, and the plan settings behind them.
    [Collection("Database")]
    public class RegistrationTests
    {
        /// <summary>
        /// Shared by every class in the "Database" collection; its Services provider is the root
        /// from which each test creates a scope.
        /// </summary>
        private readonly DatabaseFixture fixture;
        /// <summary>
        /// SDID "1" is the tenant that the plan-settings test expects to hold the seeded plans.
        /// </summary>
        private static readonly UserModel User = new UserModel { SDID = "1" };

        public RegistrationTests(DatabaseFixture fixture) => this.fixture = fixture;

        /// <summary>
        /// GetRequiredService throws if T is not registered, so a missing registration fails the
        /// test at setup instead of handing back null.
        /// </summary>
        private T Get<T>(IServiceScope scope) => scope.ServiceProvider.GetRequiredService<T>();

        /// <summary>
        /// Takes the last count digits of the tick count: if the ticks end in 1234567, Digits(4)
        /// gives "4567". The tick string has 18 digits, so count must not exceed that or the range
        /// throws. The tests put different leading digits in front so that two values built in one
        /// test still differ if the ticks have not moved.
        /// </summary>
        private static string Digits(int count) => DateTime.UtcNow.Ticks.ToString()[^count..];

        // The page starts from GetPartyMastById("-1"), fills the form and posts it.
        private static async Task<PartyMastModel> PostParty(IPartyMastService service, string mobile, string aadhaar)
        {
            // The next lines write into both partyMast and partyMast.PartyExtra, so the blank
            // model for "-1" must come back with both already created.
            PartyMastModel model = await service.GetPartyMastById("-1");
            model.partyMast.Name = "Asha Rao";
            model.partyMast.Pname = "Ramesh Rao";
            model.partyMast.sex = "F";
            model.partyMast.MobileNo = mobile;
            model.partyMast.Email = "asha.rao@example.com";
            model.partyMast.Add1 = "Tiger Circle";
            // Every party gets the same village and designation codes, so only the mobile and
            // Aadhaar numbers tell the parties apart.
            model.partyMast.VillageId = "#PLACEV1";
            model.partyMast.DesignationId = "#ITLIFE";
            // The Aadhaar number may be null; the duplicate-check test posts parties without one.
            model.partyMast.PartyExtra.AadharIdNo = aadhaar;
            // Success or refusal is read from the returned model's EntryResponse, not from an
            // exception.
            return await service.PostPartyMast(model, User);
        }

        [Fact]
        public async Task PostPartyMast_RefusesAnotherPartyWithTheSameMobileOrAadhaar()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            IPartyMastService service = Get<IPartyMastService>(scope);
            // Nine digits after the prefix make a ten-digit mobile and eleven make a twelve-digit
            // Aadhaar, the lengths the view-model validators accept.
            string mobile = "8" + Digits(9), aadhaar = "5" + Digits(11);
            Assert.True((await PostParty(service, mobile, aadhaar)).EntryResponse.IsValid);

            // Same mobile with a new Aadhaar: the refusal in ErrorModel.Exceptions is keyed by the
            // clashing mobile value itself.
            PartyMastModel sameMobile = await PostParty(service, mobile, "6" + Digits(11));
            Assert.False(sameMobile.EntryResponse.IsValid);
            Assert.Equal("Mobile Number Already Exists", sameMobile.EntryResponse.ErrorModel.Exceptions[mobile]);

            // New mobile with the same Aadhaar: only the Aadhaar clashes, and the message is keyed
            // by the Aadhaar value.
            PartyMastModel sameAadhaar = await PostParty(service, "7" + Digits(9), aadhaar);
            Assert.False(sameAadhaar.EntryResponse.IsValid);
            Assert.Equal("AadharId Number Already Exists", sameAadhaar.EntryResponse.ErrorModel.Exceptions[aadhaar]);
        }

        [Fact]
        public async Task DuplicateCheck_WithoutAadhaar_FindsNoUnrelatedParty()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            IPartyMastService service = Get<IPartyMastService>(scope);
            // Both parties share the name and have no Aadhaar, so a lookup that matched on the
            // name or on a missing Aadhaar alone would find them.
            Assert.True((await PostParty(service, "8" + Digits(9), null)).EntryResponse.IsValid);
            Assert.True((await PostParty(service, "7" + Digits(9), null)).EntryResponse.IsValid);
            // The mobile here starts with 9, unlike either saved party, so a PartyMastId could
            // only come back through the name or the null Aadhaar; null means no such match.
            Assert.Null(Get<ISPService>(scope).GetPartyMastDet("Asha Rao", "", "", "", "", "9" + Digits(9), "", null, DateTime.Today, 1).PartyMastId);
        }

        [Fact]
        public async Task MemListGridByOcc_NA_ListsThePartiesWithoutAnOccupation()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            IPartyMastService service = Get<IPartyMastService>(scope);
            // This party is posted without an occupation, so its id must appear among the "NA"
            // grid rows.
            PartyMast party = (await PostParty(service, "6" + Digits(9), "3" + Digits(11))).partyMast;
            Assert.Contains(party.PartyMastId, (await service.GetMemListGridByOcc("NA")).Select(i => i.Id).ToList());
        }

        // A party saved without address and photo rows, as PostAddress and PostPhotoMast expect.
        private string BareParty(IServiceScope scope)
        {
            AcsampleDbContext context = Get<AcsampleDbContext>(scope);
            string id = "B" + Digits(9);
            // The domain entity is added straight to the context, bypassing the service, so no
            // related rows are created alongside it.
            context.partyMast.Add(new Database.Core.Domain.PartyMast { PartyMastId = id, Name = "Asha Rao", R = 0 });
            // Saved at once so that the service call that follows finds the party row already in
            // the database.
            context.SaveChanges();
            return id;
        }

        [Fact]
        public void PostAddress_SavesTheAddressOfTheParty()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            string id = BareParty(scope);
            // PostAddress is not on the interface, so the resolved service is cast to
            // PartyMastService; the cast throws InvalidCastException if another implementation is
            // registered.
            var response = ((PartyMastService)Get<IPartyMastService>(scope)).PostAddress(new PartyMast { PartyMastId = id, Name = "Asha Rao", Add1 = "Tiger Circle" });
            // The error messages are joined into the failure text, so a refusal shows its reasons.
            Assert.True(response.IsValid, string.Join("; ", response.ErrorModel.Exceptions));
            // AsNoTracking reads the stored row rather than a tracked entity, and Single also
            // fails the test if more than one address row was written.
            Assert.Equal("Tiger Circle", Get<AcsampleDbContext>(scope).Set<Database.Core.Domain.address>().AsNoTracking().Single(i => i.PartyMastId == id).Add1);
        }

        [Fact]
        public void PostPhotoMast_SavesAndReturnsThePhoto()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            string id = BareParty(scope);
            // A short fixed byte array is enough, because the assertions compare the stored bytes
            // and never read them as an image.
            byte[] image = { 0xFF, 0xD8, 0xFF, 0xD9 };
            PartyMastModel model = new PartyMastModel
            {
                EntryEnum = EntryEnum.New,
                loginModel = new LoginModel { ActivePhId = "#H", ActiveSecId = "01" },
                partyMast = new PartyMast { PartyMastId = id, Name = "Asha Rao", ImageData = image }
            };
            Database.Core.Domain.PhotoMast photo = ((PartyMastService)Get<IPartyMastService>(scope)).PostPhotoMast(model, User);
            Assert.Equal((id, image), (photo.PartyMastId, photo.ImageData));
            // The stored bytes are read back untracked and compared element by element with the
            // array handed in.
            Assert.Equal(image, Get<AcsampleDbContext>(scope).Set<Database.Core.Domain.PhotoMast>().AsNoTracking().Single(i => i.PartyMastId == id).ImageData);
        }

        [Fact]
        public async Task CashBill_ThenAccount_GiveBalancedVouchersAndAMemberNumber()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            IBillMastServices bills = Get<IBillMastServices>(scope);
            PartyMast party = (await PostParty(Get<IPartyMastService>(scope), "6" + Digits(9), "4" + Digits(11))).partyMast;

            // PostBillmast on the page: the receipt, its vouchers, the member account, then the bill is linked to it.
            BillMastModel model = new BillMastModel
            {
                BillMast = new BillMast
                {
                    Shift = 1,
                    ItRef_F = new ItRef_F { ITMastId = "#ITLIFE", Amount = 1100, AmcStartDt = DateTime.UtcNow, AmcEndDt = DateTime.UtcNow.AddYears(99) },
                    BillAdd = new BillAdd { DispPartyMastID = party.PartyMastId, StockAge = 1 },
                    BillPayMode = new BillPayMode { PayCode = "C" },
                    NarrationX = new NarrationX()
                }
            };
            // The first post inserts the bill; response.Id is its new BillMastId, which every
            // later step needs.
            var response = await bills.PostBillMast(model, User);
            Assert.True(response.IsValid);
            // UpdateBillMast finds the bill by this id, so the id must be copied into the model
            // before the update.
            model.BillMast.BillMastId = response.Id;
            Assert.True((await bills.UpdateBillMast(model, User)).IsValid);

            // The account carries the bill's id, which ties the member account to the receipt that
            // paid for it.
            var account = await Get<IAcMastService>(scope).PostAcMast(new AcMastModel
            {
                EntryEnum = EntryEnum.Add,
                acMast = new AcMast { PartyMastId = party.PartyMastId, Name = party.Name, MobileNo = party.MobileNo, DesignationId = "#ITLIFE", BillMastId = response.Id }
            }, User);
            Assert.True(account.IsValid);
            // With the account id as AcSubId and EntryEnum.Update, the second PostBillMast updates
            // the same bill instead of inserting a new one.
            model.BillMast.AcSubId = account.Id;
            model.BillMast.NarrationX.Narration = "Membership Registration";
            model.EntryEnum = EntryEnum.Update;
            Assert.True((await bills.PostBillMast(model, User)).IsValid);

            BillMast bill = await bills.GetBillMastByBillMastId(response.Id);
            // The stored amount and the bill's credit total are both 1100, the amount charged on
            // the plan line.
            Assert.Equal((party.PartyMastId, "C", 1100m, 1100m, account.Id), (bill.BillAdd.DispPartyMastID, bill.BillPayMode.PayCode, bill.ItRef_F.Amount, bill.TotCr.Value, bill.AcSubId));
            List<Database.Core.Domain.voucher> vouchers = Get<AcsampleDbContext>(scope).voucher.Where(i => i.BillMastId == response.Id).ToList();
            // Three vouchers whose debits add up to 1100 and equal their credits, so the receipt
            // is booked as a balanced entry.
            Assert.Equal(3, vouchers.Count);
            Assert.Equal(1100m, vouchers.Sum(i => i.Dr));
            Assert.Equal(vouchers.Sum(i => i.Dr), vouchers.Sum(i => i.Cr));

            Database.Core.Domain.AcMast member = Get<AcsampleDbContext>(scope).AcMast.Single(i => i.AcMastId == account.Id);
            // The account code is the voucher number padded to five digits: Vcno 42 gives
            // "LM/00042".
            Assert.Equal("LM/" + member.Vcno.ToString().PadLeft(5, '0'), member.Account);
            // The trade code uses the same number unpadded: Vcno 42 gives "KRMSO/LM/42".
            Assert.Equal("KRMSO/LM/" + member.Vcno, bill.ItRef_F.TradeCode);
        }

        // A cash bill as the page posts it (PostBillmast), still pending approval.
        private static BillMastModel PendingBill(string partyMastId) => new BillMastModel
        {
            BillMast = new BillMast
            {
                Shift = 1, T = -1,
                ItRef_F = new ItRef_F { ITMastId = "#ITANNUAL", Amount = 550, AmcStartDt = DateTime.UtcNow, AmcEndDt = DateTime.UtcNow.AddYears(1) },
                BillAdd = new BillAdd { DispPartyMastID = partyMastId },
                BillPayMode = new BillPayMode { PayCode = "C" },
                NarrationX = new NarrationX()
            }
        };

        [Fact]
        public async Task PostBillMast_InsertThatFails_SaysWhy()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            BillMastModel model = PendingBill("P" + Digits(6));
            model.BillMast.BillAdd = null;
            // With BillAdd removed, the insert fails; the test requires that failure to come back
            // as an invalid response carrying messages, not as an exception.
            var response = await Get<IBillMastServices>(scope).PostBillMast(model, User);
            Assert.False(response.IsValid);
            Assert.NotEmpty(response.ErrorModel.Exceptions);
        }

        // ApprovalPending's reject: the bill is updated with no member account (AcSubId) to make its trade code from.
        [Fact]
        public async Task PostBillMast_UpdateThatFails_SaysWhy()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            IBillMastServices bills = Get<IBillMastServices>(scope);
            BillMastModel model = PendingBill("P" + Digits(6));
            // The bill is inserted first so that the update that follows targets a real
            // BillMastId.
            model.BillMast.BillMastId = (await bills.PostBillMast(model, User)).Id;
            (model.BillMast.T, model.BillMast.BillAdd.StockAge, model.EntryEnum) = (1, 2, EntryEnum.Update);
            // No AcSubId was ever set on this model, so the update is expected to fail and still
            // report why.
            var response = await bills.PostBillMast(model, User);
            Assert.False(response.IsValid);
            Assert.NotEmpty(response.ErrorModel.Exceptions);
        }

        // The approval clicked twice: the bill's vouchers are already posted.
        [Fact]
        public async Task UpdateBillMast_ThatFails_SaysWhy()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            IBillMastServices bills = Get<IBillMastServices>(scope);
            BillMastModel model = PendingBill("P" + Digits(6));
            model.BillMast.BillMastId = (await bills.PostBillMast(model, User)).Id;
            // The first update succeeds; the second, sent with the identical model, must be
            // refused with messages.
            Assert.True((await bills.UpdateBillMast(model, User)).IsValid);
            var response = await bills.UpdateBillMast(model, User);
            Assert.False(response.IsValid);
            Assert.NotEmpty(response.ErrorModel.Exceptions);
        }

        // A tenant whose settings (#CMS1154) are the codes given, and no others.
        private static ITenantGetter Tenant(AcsampleDbContext context, params (string Code, string Value)[] settings)
        {
            // Each call makes a fresh "T"-prefixed id, so a tenant holds only the settings rows
            // added here.
            string sdid = "T" + Digits(8);
            // ConfigSubID joins the tenant id and the code, so passing the same code twice would
            // give two rows the same ConfigSubID.
            foreach (var (code, value) in settings)
                context.Add(new Database.Core.Domain.UserConfigSub { ConfigSubID = sdid + code, ConfigMastId = "#CMS1154", ConfigCode = code, AnyValue = value, SDID = sdid, R = 0, T = 0 });
            context.SaveChanges();
            // The getter reads the tenant id from the "Tenant:sdid" key, so services built with it
            // act for the tenant just seeded.
            return new TenantGetter(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["Tenant:sdid"] = sdid }).Build());
        }

        [Fact]
        public async Task PostOrderMast_TenantWithoutALocationSetting_MakesTheOrder()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            AcsampleDbContext context = Get<AcsampleDbContext>(scope);
            // No "CNL" code is seeded, which gives the tenant with no location setting that the
            // test name refers to.
            ITenantGetter tenant = Tenant(context, ("PGBA", "#BANKPG"), ("ACN", "50200012345678"), ("CNS", "01"));
            // The service is built by hand so that it gets this test's tenant; its other
            // dependencies still come from the scope.
            OrderMastService service = new OrderMastService(Get<IOrderMastUnitOfWork>(scope), Get<ISPService>(scope), context, Get<IMapper>(scope), tenant);
            // The user's SDID matches the tenant, so the user and the service work against the
            // same settings.
            var response = await service.PostOrderMast(new OrderMast { PartyBillNo = "#ITLIFE", PartymastId = "P" + Digits(6) }, new UserModel { SDID = tenant.sdid });
            Assert.True(response.IsValid);
        }

        // Registration for tenant 2 adds the taluk's "UNKNOWN" village.
        [Fact]
        public async Task PostPlaceMast_TenantWithoutItsLocation_AddsTheVillage()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            VelvevikDbContext context = Get<VelvevikDbContext>(scope);
            // The first tenant has no "CNL" code and the second has one; the village post must
            // succeed for both.
            foreach (ITenantGetter tenant in new[] { Tenant(Get<AcsampleDbContext>(scope), ("PGBA", "#BANKPG"), ("ACN", "50200012345678"), ("CNS", "01")),
                Tenant(Get<AcsampleDbContext>(scope), ("PGBA", "#BANKPG"), ("ACN", "50200012345678"), ("CNL", "#NOLOC"), ("CNS", "01")) })
            {
                // The same VelvevikDbContext backs both the unit of work and the service, for each
                // tenant in turn.
                PlaceMastService service = new PlaceMastService(Get<ISPService>(scope), new PlaceMastUnitOfWork(context), context, tenant);
                var response = await service.PostPlaceMast(new TalukModel { EntryEnum = EntryEnum.CREATE, Taluk = new Taluk { TalukId = "#PLACET3162", VillageName = "Test Village" } }, new UserModel { SDID = tenant.sdid });
                Assert.True(response.IsValid);
            }
        }

        [Fact]
        public async Task PlanSettings_AreTheSeededPlansOfTheTenant()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            IPartyMastService service = Get<IPartyMastService>(scope);
            // These are read for tenant "1", and the values asserted below are what the seed holds
            // for that tenant.
            MemShipAcNoSetting life = await service.GetMemShipAcNoSetting("#ITLIFE", "1", 1);
            MemShipAcNoSetting annual = await service.GetMemShipAcNoSetting("#ITANNUAL", "1", 1);
            Assert.Equal((1000m, 100m, (short)1, "#ACMEMLIFE"), (life.Amount, life.RegAmount, life.ProcessFlow, life.AcmastID));
            Assert.Equal((500m, 50m, (short)2, "#ACMEMANNUAL"), (annual.Amount, annual.RegAmount, annual.ProcessFlow, annual.AcmastID));

            List<MemShipAcNoSetting> plans = await service.GetMemShipAcNoSettingList("1", 1);
            // Sorted by name so that the comparison does not depend on the order in which the list
            // comes back.
            Assert.Equal(new[] { ("Annual Membership", 500m, 50m), ("Life Membership", 1000m, 100m) },
                plans.Select(i => (i.ItmastName, i.Amount, i.RegAmount)).OrderBy(i => i.ItmastName));
            // Tenant "2" has no plans, so the list must be empty; Assert.Empty also fails on null.
            Assert.Empty(await service.GetMemShipAcNoSettingList("2", 1));
        }
    }
}
