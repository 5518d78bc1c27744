/*
 * Calls ISPService's id and number generators against the seeded series and masks, checking both
 * the counters and the formatted text. Consecutive calls must move a counter on by one. Formatted
 * numbers are checked by rebuilding them from the returned vcNo, so the tests hold whatever value
 * a counter starts from. The static Login carries the location and section ids and prefixes that
 * the formats draw on.
 */
using Database.Data;
using Membership.Service.Services.SPService;
using Membership.ViewModel.Models;
using Microsoft.Extensions.DependencyInjection;

namespace Membership.Service.Tests
{
    // Ids and numbers from the PL/pgSQL procedures and the seeded number series and masks.
    [Collection("Database")]
    public class NumberingTests
    {
        private readonly DatabaseFixture fixture;
        /// <summary>
        /// A shared template that tests read from, or copy into a scoped LoginModel, rather than
        /// change.
        /// </summary>
        private static readonly LoginModel Login = new LoginModel { ActivePhId = "#H", ActiveSecId = "01", LocPfix = "HO", SecPfix = "GEN" };

        public NumberingTests(DatabaseFixture fixture) => this.fixture = fixture;

        private T Get<T>(IServiceScope scope) => scope.ServiceProvider.GetRequiredService<T>();

        [Fact]
        public void GetNewPrimaryIdSmall_GivesTheNextIdOfEachTable()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            ISPService sp = Get<ISPService>(scope);
            string first = sp.GetNewPrimaryIdSmall("PartyMast");
            string second = sp.GetNewPrimaryIdSmall("PartyMast");
            // Ids come back as numeric text, so the second id is the first plus one, and it stays
            // within ten characters.
            Assert.Equal(int.Parse(first) + 1, int.Parse(second));
            Assert.True(second.Length <= 10);
        }

        [Fact]
        public void NumberGeneration_CountsTheSeriesWithItsPrefix()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            ISPService sp = Get<ISPService>(scope);
            AcsampleDbContext context = Get<AcsampleDbContext>(scope);
            Number first = sp.NumberGeneration(context, "#PARTYMAST", "#H", "#H", "01", DateTime.UtcNow, "", "", "", "", "HO", "GEN", "", "");
            Number second = sp.NumberGeneration(context, "#PARTYMAST", "#H", "#H", "01", DateTime.UtcNow, "", "", "", "", "HO", "GEN", "", "");
            // Each call takes the next number of the series. The formatted no is the prefix with
            // the unpadded counter, so vcNo 17 gives M17.
            Assert.Equal(first.vcNo + 1, second.vcNo);
            Assert.Equal("M", second.pPfix);
            Assert.Equal("M" + second.vcNo, second.no);
        }

        [Fact]
        public void NumberGeneration_RejectsAnUnknownSeries()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            Exception error = Assert.Throws<Exception>(() => Get<ISPService>(scope).NumberGeneration(Get<AcsampleDbContext>(scope),
                "#NOSUCHSERIES", "#H", "#H", "01", DateTime.UtcNow, "", "", "", "", "HO", "GEN", "", ""));
            // An unknown series fails with a plain Exception carrying this message, rather than
            // returning an empty number.
            Assert.Contains("Number is Empty", error.Message);
        }

        [Fact]
        public void CreateNewTransactionNumber_PutsTheLocationAndSectionPrefixOnALocationWiseSeries()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            AcsampleDbContext context = Get<AcsampleDbContext>(scope);
            // CreateNewTransactionNumber takes only the context, so the scope's LoginModel is
            // filled from the template before the call.
            LoginModel login = Get<LoginModel>(scope);
            (login.ActivePhId, login.ActiveSecId, login.LocPfix, login.SecPfix) = (Login.ActivePhId, Login.ActiveSecId, Login.LocPfix, Login.SecPfix);
            using var transaction = context.Database.BeginTransaction(); // the voucher type it reads its series from stays in this test
            // The voucher type added here reads its series from #BILLC. The transaction is never
            // committed, so disposing it at the end rolls the row back.
            context.AllMast.Add(new Database.Core.Domain.AllMast { AllMastId = "#VTTEST", type = 2, NoMastId = "#BILLC", R = 0, T = 0 });
            context.SaveChanges();
            Number number = Get<ISPService>(scope).CreateNewTransactionNumber(context);
            // The location and section prefixes come first, then the counter padded to five
            // digits; 7 gives HOGEN/00007.
            Assert.Equal("HOGEN/" + number.vcNo.ToString().PadLeft(5, '0'), number.no);
        }

        [Fact]
        public void CreateNewAccountNumber_LaysTheNumberOutByTheDefaultMask()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            Number number = Get<ISPService>(scope).CreateNewAccountNumber<Number>(Get<AcsampleDbContext>(scope), "#NMLIFE", Login, "");
            // With no mask chosen, the default layout gives LM/ plus five padded digits, and
            // shortAc ends with the bare counter.
            Assert.Equal("LM/" + number.vcNo.ToString().PadLeft(5, '0'), number.no);
            Assert.EndsWith(number.vcNo.ToString(), number.shortAc);
        }

        [Fact]
        public void CreateNewAccountNumber_UsesTheMaskChosenForTheSeries()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            Number number = Get<ISPService>(scope).CreateNewAccountNumber<Number>(Get<AcsampleDbContext>(scope), "#NMANNUAL", Login, "UDP");
            // Choosing a mask through the last argument puts the location prefix in front, so
            // counter 7 gives HO/AM/00007.
            Assert.Equal("HO/AM/" + number.vcNo.ToString().PadLeft(5, '0'), number.no);
        }
    }
}
