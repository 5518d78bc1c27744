/*
 * Manages staff users, each kept in two stores: an ASP.NET Identity account handled through
 * UserManager, and a domain user row in the database context. AddFentetorUser creates or reuses
 * the Identity account and resets its roles to "Staff". It then writes the domain user and its
 * role link in one save. In edit mode it checks the password first and then updates the domain
 * row. GetFentetorUserById builds the form model and draws a sequence id from the stored-procedure
 * service. Smaller readers list users for a grid and return config rows and a host's payment
 * secret.
 */
using System.Linq.Expressions;
using AutoMapper;
using Base.ViewModel;
using Base.ViewModel.Entry;
using Database.Core.Main;
using Database.Data;
using Membership.Service.Services.SPService;
using Membership.Service.UnitOfWork;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using FentetorUser = Membership.ViewModel.Models.FentetorUser;
using FentetorRole = Membership.ViewModel.Models.FentetorRole;


namespace Membership.Service.FentetorUserServices
{
    public class FentetorUserService : IFentetorUserService
    {
        private readonly IFentetorUserUnitOfWork fentetorUserUnitOfWork;
        private readonly IDigiuserroleUnitOfWork DigiuserroleUnitOfWork;
        private readonly ISPService SPService;
        private readonly IMapper Mapper;
        private readonly UserManager<ApplicationUser> userManager;
        private readonly SelsatraTestDbContext context;
        private readonly IPartyMastUnitOfWork partyMastUnitOfWork;
        private readonly IRepository<ConfigSub> ConfigSubRepository;

        /// <summary>
        /// The ConfigSub repository is built over the same context instance, so its queries share
        /// that context's change tracker with the rest of this service.
        /// </summary>
        public FentetorUserService(
            IFentetorUserUnitOfWork digiuserUnitOfWork,
            IDigiuserroleUnitOfWork DigiuserroleUnitOfWork,
            IMapper Mapper,
            SelsatraTestDbContext context,
            ISPService SPService,
            UserManager<ApplicationUser> userManager)
        {
            this.fentetorUserUnitOfWork = digiuserUnitOfWork;
            this.DigiuserroleUnitOfWork = DigiuserroleUnitOfWork;
            this.Mapper = Mapper;
            this.context = context;
            this.SPService = SPService;
            this.userManager = userManager;
            this.ConfigSubRepository = new Repository<ConfigSub>(context);
        }




        public async Task<IQueryable<FentetorUserGrid>> GetUserGrid()
        {
            var users = context.Digiusers.AsNoTracking();
            // The team rows are users with both R and T equal to 0. They are the candidates for a
            // user's parent.
            var team = context.Digiusers.AsNoTracking().Where(i => i.R == 0 && i.T == 0);

            // A left join (DefaultIfEmpty) keeps users whose ParentId matches no team row. The
            // query is returned unexecuted, so filtering and paging added by the caller still run
            // in the database.
            return await Task.FromResult(
                 (from u in users
                 join t in team on u.ParentId equals t.Id into d_team
                 from i in d_team.DefaultIfEmpty()
                 select new FentetorUserGrid
                 {
                     Id = u.Id,
                     Name = u.Name,
                     CDt = u.CDt,
                     EDt = u.EDt,
                     UserName = u.UserName,
                     Email = u.Email,
                     MobileNo = u.MobileNo,
                     RowVer = Array.Empty<byte>(),
                     LocId = "#H",
                     PhId = u.PhId,
                     SDID = u.SDID
                 }).AsQueryable());
        }

        public async Task<EntryResponse> AddFentetorUser(FentetorUserModel model, string hostAddress)
        {

            EntryResponse response = new EntryResponse();

            // Any EntryEnum other than NewEntry takes the edit path below.
            if (model.EntryEnum == EntryEnum.NewEntry)
            {

                var digiuser = new ApplicationUser
                {
                    Email = model.fentetorUser.Email,
                    ConfirmPassword = model.fentetorUser.ConfirmPassword,
                    PhoneNumber = model.fentetorUser.MobileNo,
                    UserName = model.fentetorUser.Email,
                };
                // Identity checks the password and the uniqueness of the user name and email. The
                // email doubles as the user name.
                IdentityResult DigiuserAspNetResult = await userManager.CreateAsync(digiuser, model.fentetorUser.Password);

                if (!DigiuserAspNetResult.Succeeded)
                {
                    // Only the first error's code decides which branch runs.
                    IdentityError firstError = DigiuserAspNetResult.Errors.First();

                    if (firstError.Code == "DuplicateUserName" || firstError.Code == "DuplicateEmail")
                    {
                        // A domain user with the same mobile number or email already exists, so
                        // the entry is rejected with Id "UserError".
                        if (context.Digiusers.FirstOrDefault(i => i.MobileNo == model.fentetorUser.MobileNo || i.Email == model.fentetorUser.Email) != null)
                        {
                            response.IsValid = false;
                            response.ErrorModel = new ErrorModel { Exceptions = new Dictionary<string, string> { { "Error", "The User Already Exist" } } };
                            response.Id = "UserError";
                            return await Task.FromResult(response);
                        }
                        else
                        {
                            // Here an Identity account with this email exists but no domain user
                            // does. The account is reused only if the submitted password matches
                            // it, and its phone number is then refreshed.
                            var user = await userManager.FindByNameAsync(model.fentetorUser.Email);
                            if (!await userManager.CheckPasswordAsync(user, model.fentetorUser.Password))
                            {
                                response.IsValid = false;
                                response.ErrorModel = new ErrorModel { Exceptions = new Dictionary<string, string> { { "Error", "The User Already Exist" } } };
                                response.Id = "UserError";
                                return await Task.FromResult(response);
                            }
                            user.PhoneNumber = model.fentetorUser.MobileNo;
                            var digiuseraspnetUpdate = await userManager.UpdateAsync(user);

                            if (!digiuseraspnetUpdate.Succeeded)
                            {
                                string error = "";
                                // Each error is appended as a newline plus its ToString text.
                                // IsValid is not set on this path.
                                foreach (IdentityError erroritem in digiuseraspnetUpdate.Errors)
                                {
                                    error += "\n" + erroritem + " ";
                                }
                                response.ErrorModel = new ErrorModel { Exceptions = new Dictionary<string, string> { { "Error", error } } };
                                return await Task.FromResult(response);
                            }
                        }
                    }
                    else
                    {
                        // Any other first error code returns every error code, each after a
                        // newline. For example, PasswordTooShort and PasswordRequiresDigit give
                        // "\nPasswordTooShort\nPasswordRequiresDigit", with Id "PasswordError".
                        response.IsValid = false;
                        string errorCodes = "";
                        foreach (IdentityError erroritem in DigiuserAspNetResult.Errors)
                        {
                            errorCodes = errorCodes + "\n" + erroritem.Code;
                        }
                        response.ErrorModel = new ErrorModel { Exceptions = new Dictionary<string, string> { { "Error", errorCodes } } };
                        response.Id = "PasswordError";
                        return await Task.FromResult(response);
                    }
                }



                // The account is fetched again by email so both the newly created and the reused
                // account continue with the same stored record.
                var savedAspNetUser = await userManager.FindByNameAsync(model.fentetorUser.Email);

                IList<string> roles = await userManager.GetRolesAsync(savedAspNetUser);

                // Existing roles are removed first, so the account ends up holding only "Staff".
                if (roles.Any()) await userManager.RemoveFromRolesAsync(savedAspNetUser, roles.ToArray());
                var AspNetRoleResult = await userManager.AddToRoleAsync(savedAspNetUser, "Staff");

                if (!AspNetRoleResult.Succeeded)
                {
                    // Role errors are returned keyed by error code with their descriptions,
                    // replacing the response built so far.
                    response = new EntryResponse { IsValid = false, ErrorModel = new ErrorModel { Exceptions = AspNetRoleResult.Errors.ToDictionary(i => i.Code, i => i.Description) } };
                    return response;
                }
                try
                {
                    // The mapped values are overwritten below by fixed defaults, such as type 2,
                    // app "PMA" and home location "#H", plus the Identity account id that links
                    // the two stores.
                    var domainUser = Mapper.Map<Database.Core.Main.FentetorUser>(model.fentetorUser);
                    domainUser.R = 0;
                    // EDt is today's local date at midnight, while CDt below is the current UTC
                    // time.
                    domainUser.EDt = DateTime.Today;

                    domainUser.CDt = DateTime.UtcNow;

                    domainUser.Type = 2;
                    domainUser.FentetorAppId = "PMA";
                    domainUser.TNo = null;
                    domainUser.RowVer = new byte[] { };
                    domainUser.AspNetUsersID = savedAspNetUser.Id;
                    domainUser.TenantId = "";
                    domainUser.Email = model.fentetorUser.Email;
                    domainUser.HomeLocid = "#H";
                    domainUser.SDID = "A";
                    domainUser.OID = " ";
                    domainUser.UN = "";
                    domainUser.T = 0;
                    domainUser.HomeSecID = "01";
                    domainUser.PhId = "#H";
                    // The role link id is the model's user id plus "_1", so id "U12" becomes
                    // "U12_1". The link points at domainUser.Id and the role chosen in the form.
                    context.Digiuserrole.Add(new Database.Core.Main.FentetorUserRole
                    {

                        id = model.fentetorUser.Id + "_1",
                        FentetorUserid = domainUser.Id,
                        FentetorRoleId = model.fentetorUser.FentetorRoleId,
                        R = 0,
                        t = 0
                    });
                    context.Add(domainUser);
                    // One SaveChanges call writes both the user row and its role link. On success
                    // the response carries the Identity account id, not the domain user id.
                    context.SaveChanges();
                    response.Id = savedAspNetUser.Id;
                    response.IsValid = true;
                }
                catch (Exception e)
                {
                    // The exception message goes under the "Error" key. IsValid keeps whatever
                    // value it had before the try.
                    response.ErrorModel.Exceptions["Error"] = e.Message;
                }
            }
            else
            {
                var digiuser = new ApplicationUser
                {
                    UserName = model.fentetorUser.Email,
                    Email = model.fentetorUser.Email,
                    Password = model.fentetorUser.Password,
                    PhoneNumber = model.fentetorUser.MobileNo
                };

                // An edit is only accepted when the submitted password matches the Identity
                // account found by email. Otherwise IsValid is false and no error detail is given.
                var user = await userManager.FindByNameAsync(model.fentetorUser.Email);
                var checkPasswordValid = await userManager.CheckPasswordAsync(user, model.fentetorUser.Password);

                if (checkPasswordValid)
                {
                    // The submitted values are mapped onto the loaded entity, which is then marked
                    // updated and saved. The response here carries the domain user id.
                    var FentetorUser = context.Digiusers.FirstOrDefault(i => i.Id == model.fentetorUser.Id);
                    Mapper.Map(model.fentetorUser, FentetorUser);

                    context.Digiusers.Update(FentetorUser);
                    context.SaveChanges();
                    var user1 = await userManager.FindByNameAsync(model.fentetorUser.Name);
                    response.Id = FentetorUser.Id;
                    response.IsValid = true;
                }
                else
                {
                    response.IsValid = false;
                    return response;
                }

            }
            return await Task.FromResult(response);
        }



        /// <summary>
        /// Id "-1" asks for an empty new-entry form. Any other id loads that user for editing.
        /// </summary>
        public async Task<FentetorUserModel> GetFentetorUserById(string Id)
        {
            var model = new FentetorUserModel();
            var digirole = new FentetorRole();
            model.FactTableName = "FentetorUser";
            // A new sequence id is drawn from the stored-procedure service on every call,
            // including edits. It becomes the user id only for new entries.
            model.SequenceId = SPService.GetNewPrimaryIdSmall(model.FactTableName);

            if (Id == "-1")
            {
                model.EntryEnum = EntryEnum.NewEntry;
                model.fentetorUser = new FentetorUser
                {
                    Id = model.SequenceId
                };
            }
            else
            {
                model.EntryEnum = EntryEnum.Edit;
                var fentetorUser = context.Digiusers.FirstOrDefault(i => i.Id == Id);
                // Only the first role link is read, so a user with several roles shows just one.
                var fentetorUserRoles = context.Digiuserrole.FirstOrDefault(i => i.FentetorUserid == Id);
                var domainRole = fentetorUserRoles == null ? null : context.Digirole.FirstOrDefault(i => i.Id == fentetorUserRoles.FentetorRoleId);
                if (domainRole != null)
                {
                    digirole = new FentetorRole
                    {
                        Id = digirole.Id,

                    };
                }
                // The stored role is mapped onto digirole. The resulting Id is shown in the form
                // as the user's role.
                FentetorRole fentetorRole = Mapper.Map<Database.Core.Main.FentetorRole, FentetorRole>(domainRole, digirole);

                if (fentetorUser != null)
                {
                    model.fentetorUser = new FentetorUser
                    {
                        Id = fentetorUser.Id,

                    };
                    // Mapping the stored user over the new model fills the remaining fields. Then
                    // the role id from the lookup above is set.
                    Mapper.Map(fentetorUser, model.fentetorUser);

                    model.fentetorUser.FentetorRoleId = fentetorRole.Id;
                }

            }
            return await Task.FromResult(model);
        }
        public List<ConfigSub> GetConfigSub()
        {
            // Returns the rows of one fixed config master, copied into new objects holding only
            // the master id, code and value.
            return ConfigSubRepository.GetAsQuery(i => i.CONFIGMASTID == "#CMS1154").Select(ConfigSub => new ConfigSub
            {
                CONFIGMASTID = ConfigSub.CONFIGMASTID,
                CONFIGCODE = ConfigSub.CONFIGCODE,
                ANYVALUE = ConfigSub.ANYVALUE,
            }).ToList();
        }

        public async Task<FentetorHost> GetPaymtSecret(string currentHost)
        {
            var model = new FentetorHost();
            // Takes the first host record whose Hosts value contains the current host and copies
            // only its payment secret into the returned model.
            model.PaymentSecret = context.Digihost.Where(i => i.Hosts.Contains(currentHost)).FirstOrDefault().PaymentSecret;

            return model;
        }
    }
}
