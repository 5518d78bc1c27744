/*
 * Creates and loads staff users through the staff-user service against the shared database
 * fixture, each test in its own DI scope. NewUser makes sure the "Staff" role exists before
 * filling the blank model for "-1", so the tests do not depend on which one runs first. Logins are
 * created directly with the Identity UserManager, and staff records are checked in the Digiusers
 * set of SelsatraTestDbContext. Email addresses, mobile numbers and ids are made unique from the
 * tail of the UTC tick count.
 */
using Base.ViewModel;
using Database.Core.Main;
using Database.Data;
using Membership.Service.FentetorUserServices;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.DependencyInjection;

namespace Membership.Service.Tests
{
    // Staff users through FentetorUserService as the server's FentetorUserApi calls it: the model from
    // GetFentetorUserById("-1"), filled and posted to AddFentetorUser.
    [Collection("Database")]
    public class StaffUserTests
    {
        private readonly DatabaseFixture fixture;

        public StaffUserTests(DatabaseFixture fixture) => this.fixture = fixture;

        /// <summary>
        /// Same tick-tail helper as in the registration tests: Digits(8) gives the last eight
        /// digits of the tick count.
        /// </summary>
        private static string Digits(int count) => DateTime.UtcNow.Ticks.ToString()[^count..];

        private static async Task<FentetorUserModel> NewUser(IServiceScope scope, string email, string password)
        {
            RoleManager<ApplicationRole> roles = scope.ServiceProvider.GetRequiredService<RoleManager<ApplicationRole>>();
            // The role is created only when it is missing, because a second CreateAsync for the
            // same name returns a failed result.
            if (!await roles.RoleExistsAsync("Staff"))
                await roles.CreateAsync(new ApplicationRole { Name = "Staff" });
            // The password is repeated as the confirmation, so the model passes the
            // matching-password rule.
            FentetorUserModel model = await scope.ServiceProvider.GetRequiredService<IFentetorUserService>().GetFentetorUserById("-1");
            (model.fentetorUser.Name, model.fentetorUser.Email, model.fentetorUser.MobileNo, model.fentetorUser.Password, model.fentetorUser.ConfirmPassword) =
                ("Clerk", email, "9" + Digits(9), password, password);
            return model;
        }

        // A login made before (as staffreg makes one) is taken on only with its own password.
        [Fact]
        public async Task AddFentetorUser_ExistingLogin_NeedsItsPassword()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            IFentetorUserService service = scope.ServiceProvider.GetRequiredService<IFentetorUserService>();
            string email = "owner" + Digits(8) + "@staff.test";
            ApplicationUser owner = new ApplicationUser { UserName = email, Email = email };
            // The login is made through UserManager with its own password, so no staff record
            // points at it yet.
            Assert.True((await scope.ServiceProvider.GetRequiredService<UserManager<ApplicationUser>>().CreateAsync(owner, "Owner@12345")).Succeeded);

            // With a different password the existing login is refused, and the message is keyed
            // "Error".
            var refused = await service.AddFentetorUser(await NewUser(scope, email, "Other@12345"), "localhost");
            Assert.False(refused.IsValid);
            Assert.Equal("The User Already Exist", refused.ErrorModel.Exceptions["Error"]);
            // The refusal must leave no staff row linked to the login's Identity id.
            Assert.DoesNotContain(scope.ServiceProvider.GetRequiredService<SelsatraTestDbContext>().Digiusers, i => i.AspNetUsersID == owner.Id);

            // With the login's own password the service takes the login on and returns its
            // existing Identity id instead of creating a new one.
            var taken = await service.AddFentetorUser(await NewUser(scope, email, "Owner@12345"), "localhost");
            Assert.Equal((true, owner.Id), (taken.IsValid, taken.Id));
        }

        // The same form's new-user id posted a second time: the staff record can't be saved.
        [Fact]
        public async Task AddFentetorUser_SaveThatFails_SaysWhy()
        {
            // Declared outside both scopes so that the first user's id can be carried into the
            // second scope.
            FentetorUserModel first, second;
            using (IServiceScope scope = fixture.Services.CreateScope())
            {
                first = await NewUser(scope, "first" + Digits(8) + "@staff.test", "Clerk@12345");
                Assert.True((await scope.ServiceProvider.GetRequiredService<IFentetorUserService>().AddFentetorUser(first, "localhost")).IsValid);
            }
            // A new scope gives fresh scoped services, so nothing the first post left tracked is
            // reused.
            using (IServiceScope scope = fixture.Services.CreateScope())
            {
                second = await NewUser(scope, "second" + Digits(8) + "@staff.test", "Clerk@12345");
                // The email is new, so only the reused id sets this post apart from the first one.
                second.fentetorUser.Id = first.fentetorUser.Id;
                var response = await scope.ServiceProvider.GetRequiredService<IFentetorUserService>().AddFentetorUser(second, "localhost");
                Assert.False(response.IsValid);
                Assert.NotEmpty(response.ErrorModel.Exceptions);
            }
        }

        [Fact]
        public async Task GetFentetorUserById_UserWithoutARoleRow_Loads()
        {
            using IServiceScope scope = fixture.Services.CreateScope();
            SelsatraTestDbContext context = scope.ServiceProvider.GetRequiredService<SelsatraTestDbContext>();
            string id = "U" + Digits(8);
            // Inserted straight into Digiusers with no role row; RowVer is given an empty array
            // rather than being left null.
            context.Digiusers.Add(new Database.Core.Main.FentetorUser { Id = id, Name = "No Role", Email = id + "@staff.test", RowVer = Array.Empty<byte>() });
            context.SaveChanges();

            FentetorUserModel model = await scope.ServiceProvider.GetRequiredService<IFentetorUserService>().GetFentetorUserById(id);
            // A real id loads in Edit mode, unlike the "-1" used to start a new user.
            Assert.Equal((EntryEnum.Edit, "No Role"), (model.EntryEnum, model.fentetorUser.Name));
        }
    }
}
