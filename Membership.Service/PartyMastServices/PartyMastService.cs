/*
 * Manages member ("party") records for the current tenant. It reads and creates party rows with
 * their extra, address and photo rows, and builds member list grids. It also sends membership
 * emails and runs a renewal-reminder pass. Creating a party in PostPartyMast happens in a fixed
 * order. First, tenant settings from GetUserConfigSub and GetLocSec are loaded into a LoginModel.
 * Next, the mobile and Aadhaar numbers are checked for duplicates. Last, the whole graph is filled
 * and saved inside an execution strategy and a database transaction, with SPService supplying ids
 * and numbers. The repositories built in the constructor all wrap the one injected context, and
 * most list methods return an unexecuted IQueryable wrapped in Task.FromResult, so the caller's
 * enumeration runs the SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using Database.Data;
using Database.Data.DbTenant;
using Database.Core.Domain;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using System.Threading.Tasks;
using System.Linq.Expressions;
using Base.ViewModel;
using Base.ViewModel.Entry;
using Membership.Service.Services.SPService;
using Membership.Service.Services.EmailService;
using Membership.ViewModel.Models;
using Membership.Service.FentetorUserServices;
using Membership.Service.UnitOfWork;
using Base.Shared;
using PartyMast = Membership.ViewModel.Models.PartyMast;
using PartyExtra = Membership.ViewModel.Models.PartyExtra;
using PhotoMast = Membership.ViewModel.Models.PhotoMast;
using LocSec = Membership.ViewModel.Models.LocSec;
using UserConfigSub = Membership.ViewModel.Models.UserConfigSub;
using AllMast = Membership.ViewModel.Models.AllMast;
using AcMast = Membership.ViewModel.Models.AcMast;
using MemShipAcNoSetting = Membership.ViewModel.Models.MemShipAcNoSetting;
using SMSMast = Membership.ViewModel.Models.SMSMast;
using PartyAll = Membership.ViewModel.Models.PartyAll;
using OrderMast = Database.Core.Domain.OrderMast;
using BillMast = Database.Core.Domain.BillMast;
using TradeItConfig = Database.Core.Domain.TradeItConfig;
using PLCodeMast = Database.Core.Domain.PLCodeMast;

namespace Membership.Service.PartyMastServices
{
    /// <summary>
    /// Every field is readonly and is set in the constructor, so methods share no per-call state
    /// except what the shared context tracks.
    /// </summary>
    public class PartyMastService : IPartyMastService
    {
        private readonly Membership.Service.UnitOfWork.IPartyMastUnitOfWork partyMastUnitOfWork;
        private readonly UnitOfWork.IOrderMastUnitOfWork OrderMastUnitOfWork;
        private readonly UnitOfWork.IBillMastUnitOfWork BillMastUnitOfWork;
        private readonly IRepository<Database.Core.Domain.LocSec> LocSecRepository;
        private readonly Services.SPService.ISPService SPService;
        private readonly Services.EmailService.IEmailService EmailService;
        /// <summary>
        /// The same context backs the constructor's repositories, the inline LINQ queries of the
        /// grid methods, and the transaction opened in PostPartyMast.
        /// </summary>
        private readonly AcsampleDbContext context;
        private readonly Membership.Service.FentetorUserServices.IFentetorUserService fentetorUserService;
        private readonly IRepository<Database.Core.Domain.SMSMast> SMSMastRepository;
        private readonly IRepository<Database.Core.Domain.MemShipAcNoSetting> MemShipAcNoSettingRepository;
        private readonly IRepository<Database.Core.Domain.AllMast> AllMastRepository;
        private readonly IRepository<Database.Core.Domain.PhotoMast> PhotoMastRepository;
        private readonly IRepository<Database.Core.Domain.AcMast> AcMastRepository;
        private readonly IRepository<OrderMast> OrderMastRepository;
        private readonly IRepository<BillMast> BillMastRepository;
        private readonly IRepository<address> addressRepository;
        private readonly IRepository<TradeItConfig> TradeItConfigRepository;
        private readonly IRepository<Database.Core.Domain.UserConfigSub> UserConfigSubRepository;
        /// <summary>
        /// Supplies the tenant sdid that filters GetUserConfigSub, and the contact address placed
        /// in every outgoing email body.
        /// </summary>
        private readonly ITenantGetter TenantGetter;
        private readonly IRepository<Database.Core.Domain.PartyExtra> PartyExtraRepository;
        /// <summary>
        /// Maps in both directions between database entities and view models; PostPartyMast's edit
        /// branch also maps a model onto an already loaded entity.
        /// </summary>
        private IMapper Mapper { get; set; }
        /// <summary>
        /// Only the unit-of-work objects, mapper, SP service, context, tenant getter, email service
        /// and user service are injected; every IRepository field is created here over the injected
        /// context.
        /// </summary>
        public PartyMastService(
            IPartyMastUnitOfWork partyMastUnitOfWork,
            UnitOfWork.IOrderMastUnitOfWork OrderMastUnitOfWork,
            IMapper Mapper,
            ISPService SPService,
            AcsampleDbContext context,
            ITenantGetter TenantGetter,
            Services.EmailService.IEmailService EmailService,
            IFentetorUserService FentetorUserService)
        {
            this.partyMastUnitOfWork = partyMastUnitOfWork;
            this.Mapper = Mapper;
            this.context = context;
            this.SPService = SPService;
            this.EmailService = EmailService;
            this.fentetorUserService = FentetorUserService;
            this.LocSecRepository = new Repository<Database.Core.Domain.LocSec>(context);
            this.SMSMastRepository = new Repository<Database.Core.Domain.SMSMast>(context);
            this.MemShipAcNoSettingRepository = new Repository<Database.Core.Domain.MemShipAcNoSetting>(context);
            this.AllMastRepository = new Repository<Database.Core.Domain.AllMast>(context);
            this.PhotoMastRepository = new Repository<Database.Core.Domain.PhotoMast>(context);
            this.AcMastRepository = new Repository<Database.Core.Domain.AcMast>(context);
            this.OrderMastRepository = new Repository<OrderMast>(context);
            this.BillMastRepository = new Repository<BillMast>(context);
            this.addressRepository = new Repository<address>(context);
            this.TradeItConfigRepository = new Repository<TradeItConfig>(context);
            this.UserConfigSubRepository = new Repository<Database.Core.Domain.UserConfigSub>(context);
            this.PartyExtraRepository = new Repository<Database.Core.Domain.PartyExtra>(context);
            this.OrderMastUnitOfWork = OrderMastUnitOfWork;
            this.TenantGetter = TenantGetter;
        }
        /// <summary>
        /// Builds the form model for one party. AcMastId "-1" gives a blank New entry with freshly
        /// reserved ids; any other value loads, for editing, the party linked to that account. All
        /// work is synchronous, and Task.FromResult only wraps the finished model.
        /// </summary>
        public async Task<PartyMastModel> GetPartyMastById(string AcMastId)
        {
            var model = new PartyMastModel();
            var partyExtraModel = new PartyExtraModel();
            var photoMastModel = new PhotoMast();
            var addressModel = new address();
            var pLCodeMast = new PLCodeMast();
            // FactTableName doubles as the sequence name passed to GetNewPrimaryIdSmall just
            // below.
            model.FactTableName = "PartyMast";

            if (AcMastId == "-1")
            {
                model.EntryEnum = EntryEnum.New;
                // Child ids are derived by appending "_1" to the reserved party id, so a reserved
                // id "P42" gives extra, photo and address ids "P42_1".
                model.SequenceId = SPService.GetNewPrimaryIdSmall(model.FactTableName);
                model.partyMast = new PartyMast
                {
                    PartyMastId = model.SequenceId,
                    PartyExtra = new PartyExtra
                    {
                        PartyExtraID = model.SequenceId + "_1",
                    },
                    PhotoMast = new PhotoMast
                    {
                        PhotoMastID = model.SequenceId + "_1"
                    },
                    Address = new ViewModel.Models.Address
                    {
                        AddressId = model.SequenceId + "_1"
                    }
                };
            }
            else
            {
                model.EntryEnum = EntryEnum.Edit;
                // An unknown account leaves acMast null, and the party lookup that reads
                // acMast.PartyMastId cannot then succeed.
                var acMast = AcMastRepository.GetAsQuery(i => i.AcMastId == AcMastId).FirstOrDefault();
                // Loaded without tracking, so edits to this graph are not saved unless it is
                // attached again. Single throws unless exactly one party matches, and only
                // PartyExtra and PhotoMast are included, not the address.
                var partyMast = partyMastUnitOfWork.partyMast.AsNoTracking()
                  .Where(i => i.PartyMastId == acMast.PartyMastId).Include(i => i.PartyExtra).Include(i => i.PhotoMast).Single();
                model.partyMast = Mapper.Map<PartyMast>(partyMast);

            }
            return await Task.FromResult(model);
        }
        /// <summary>
        /// Reads the party with id "#C" and R 0, reduced to id, KindId and ParentId. "#C" is the
        /// ParentId that PostPartyMast gives each new member, and the result is null when that row
        /// is absent.
        /// </summary>
        public PartyMast GetPartyMastById()
        {
            return partyMastUnitOfWork.partyMast.GetAsQuery(i => i.PartyMastId == "#C" && i.R == 0)
                    .Select(PartyMast => new PartyMast
                    {
                        PartyMastId = PartyMast.PartyMastId,
                        KindId = PartyMast.KindId,
                        ParentId = PartyMast.ParentId
                    }).FirstOrDefault();
        }
        /// <summary>
        /// Inserts one address row for an existing party from the model's flat contact fields and
        /// saves it. Any exception is caught and returned as IsValid false with the message.
        /// </summary>
        public EntryResponse PostAddress(PartyMast PartyMastmodel)
        {
            EntryResponse result = new EntryResponse();
            result.IsValid = false;
            DateTime serverTime = DateTime.UtcNow;
            try
            {
                // The domain PartyMast only carries the new address; only the address is added to
                // a repository, so no party row is inserted here.
                Database.Core.Domain.PartyMast ad = new Database.Core.Domain.PartyMast { address = new address() };
                // Uses the same party id plus "_1" key that PostPartyMast gives the address it
                // creates, so each party has one such key.
                ad.address.AddressId = PartyMastmodel.PartyMastId + "_1";
                ad.address.SlNo = 0;
                ad.address.AddcategoryId = string.Empty;
                ad.address.PartyMastId = PartyMastmodel.PartyMastId;
                ad.address.Name = PartyMastmodel.Name;
                ad.address.Pname = PartyMastmodel.Pname;
                ad.address.DoorNo = string.Empty;
                ad.address.Add1 = PartyMastmodel.Add1;
                ad.address.Add2 = PartyMastmodel.Add2;
                ad.address.Add3 = string.Empty;
                ad.address.post = PartyMastmodel.Post;
                ad.address.PinCode = PartyMastmodel.PinCode;
                ad.address.R = 0;
                ad.address.T = 0;
                ad.address.Tno = "1";
                ad.address.BID = string.Empty;
                ad.address.LocId = "#H";
                ad.address.EDT = serverTime;
                ad.address.Prelation = PartyMastmodel.Prelation;
                ad.address.salute = string.Empty;
                ad.address.phid = "#H";
                ad.address.ComPhonecode = string.Empty;
                ad.address.ComPhoneNo = string.Empty;
                ad.address.MobileNo = PartyMastmodel.MobileNo;
                ad.address.OrgSaluteId = string.Empty;
                ad.address.PinMastId = PartyMastmodel.PinMastId;
                ad.address.MobileCode = "091";
                ad.address.ComAddMastID = string.Empty;
                ad.address.Lat = 0.000000M;
                ad.address.Lon = 0.000000M;
                addressRepository.Add(ad.address);
                // If saving throws, control jumps to the catch and IsValid stays false.
                partyMastUnitOfWork.Complete();
                result.IsValid = true;
            }

            catch (Exception ex)
            {
                // Setting through the indexer replaces any earlier message stored under the same
                // key instead of throwing.
                result.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
            }
            return result;
        }
        /// <summary>
        /// Branches on the model. New creates the party with its extra, address and photo rows in
        /// one transaction. Non-New without a PartyMastId copies MemHdId and MemId onto the party
        /// found by mobile number. Any other model updates the stored party. IsValid becomes true
        /// only after a successful save in the New or update branch; duplicates and caught
        /// exceptions come back with IsValid false and a message.
        /// </summary>
        public async Task<PartyMastModel> PostPartyMast(PartyMastModel model, UserModel userModel)
        {
            PartyMastModel result = new PartyMastModel();
            result.partyMast = new PartyMast();
            result.EntryResponse = new Base.ViewModel.Entry.EntryResponse();
            result.EntryResponse.IsValid = false;

            if (model.EntryEnum == EntryEnum.New)
            {
                Database.Core.Domain.PartyMast partyMast = new Database.Core.Domain.PartyMast();
                string partyNumber = string.Empty;
                // loginModel is always replaced, so anything the caller sent in it is discarded
                // and re-read from tenant configuration.
                model.loginModel = new LoginModel();
                List<UserConfigSub> configSub = GetUserConfigSub();
                List<LocSec> locSecs = GetLocSec();
                // With no config rows, the LoginModel fields stay null and numbering below
                // receives null ids and prefixes. When rows exist, PGBA, ACN, CNL and CNS must
                // each occur once, and CNL and CNS must have LocSec rows. Otherwise
                // SingleOrDefault or the member access throws here, outside the try block, and the
                // exception reaches the caller.
                if (configSub.Count > 0)
                {
                    model.loginModel.BankAc = configSub.Where(i => i.ConfigCode == "PGBA").SingleOrDefault().AnyValue;
                    model.loginModel.BankAcNo = configSub.Where(i => i.ConfigCode == "ACN").SingleOrDefault().AnyValue;
                    model.loginModel.ActivePhId = configSub.Where(i => i.ConfigCode == "CNL").SingleOrDefault().AnyValue;
                    model.loginModel.ActiveSecId = configSub.Where(i => i.ConfigCode == "CNS").SingleOrDefault().AnyValue;
                    // The active location and section ids are turned into their LocSec BrPfix
                    // values, which feed NumberGeneration as locPfix and secPfix.
                    model.loginModel.LocPfix = locSecs.Where(i => i.LocSecId == model.loginModel.ActivePhId.ToString()).SingleOrDefault().BrPfix;
                    model.loginModel.SecPfix = locSecs.Where(i => i.LocSecId == model.loginModel.ActiveSecId.ToString()).SingleOrDefault().BrPfix;
                }
                // Only rows with R 0 count as taken. A null mobile skips the check entirely, so
                // several parties without a mobile number can be created.
                bool PartyMastExist = model.partyMast.MobileNo != null && partyMastUnitOfWork.partyMast.AsNoTracking().Any(i => i.MobileNo == model.partyMast.MobileNo && i.R == 0);
                // Same rule for the Aadhaar number stored on PartyExtra. The request's
                // partyMast.PartyExtra must be non-null or this line throws before the try block.
                bool AadharIdNoExists = model.partyMast.PartyExtra.AadharIdNo != null && PartyExtraRepository.AsNoTracking().Any(i => i.AadharIdNo == model.partyMast.PartyExtra.AadharIdNo && i.R == 0);
                if (PartyMastExist)
                {
                    result.EntryResponse.IsValid = false;
                    // The duplicate value itself is the dictionary key, and Add throws if that key
                    // is already present in the response's exceptions.
                    result.EntryResponse.ErrorModel.Exceptions.Add(model.partyMast.MobileNo, "Mobile Number Already Exists");
                    return result;
                }
                if (AadharIdNoExists)
                {
                    result.EntryResponse.IsValid = false;
                    result.EntryResponse.ErrorModel.Exceptions.Add(model.partyMast.PartyExtra.AadharIdNo, "AadharId Number Already Exists");
                    return result;
                }
                try
                {
                    DateTime serverDt = DateTime.UtcNow;
                    GetAllMastById(model.partyMast.KindId);
                    string partyNomastID = "#PARTYMAST";
                    string locID = model.loginModel.ActivePhId;
                    string phId = model.loginModel.ActivePhId;
                    string secID = model.loginModel.ActiveSecId;
                    DateTime dt = serverDt;
                    string districtId = "";
                    string talukId = "";
                    string districtCode = "";
                    string talukCode = "";
                    string locPfix = model.loginModel.LocPfix;
                    string secPfix = model.loginModel.SecPfix;
                    string parentIdPfix = "";
                    string AddSq = "";
                    result.EntryResponse.IsValid = false;
                    PartyExtraModel partyExtraModel = new PartyExtraModel();
                    // The "#C" root row must exist; if it is missing, reading rootParty.KindId
                    // throws and the catch below reports it.
                    PartyMast rootParty = GetPartyMastById();
                    // One transaction number for today is shared by the party, its extra row, its
                    // address and its photo.
                    string transNumber = SPService.GetTransNo(DateTime.Today);
                    SPService.GetAcNoSecById(rootParty.KindId);
                    await GetMemShipAcNoSetting(model.partyMast.DesignationId, userModel.SDID, 1);
                    // The mapped graph includes PartyExtra, address and PhotoMast, and the fills
                    // below dereference all three, so each must map to a non-null object.
                    partyMast = Mapper.Map<Database.Core.Domain.PartyMast>(model.partyMast);
                    // With a retrying strategy, the delegate can run more than once on transient
                    // failures. The user transaction is opened inside it because EF Core only lets
                    // strategy-managed retries wrap an explicit transaction this way.
                    context.Database.CreateExecutionStrategy().Execute(
                        () =>
                        {
                            using (var trans = context.Database.BeginTransaction())
                            {
                                // The underlying DbTransaction is committed directly. Leaving the
                                // using block without Commit disposes the transaction, which rolls
                                // it back.
                                var DBTrans = trans.GetDbTransaction();
                                // Both flags are false whenever execution gets here, since either
                                // one being true returns early above, so this block always runs.
                                if (PartyMastExist == false && AadharIdNoExists == false)
                                {
                                    // A fresh id replaces whatever the mapper copied; a null from
                                    // the sequence becomes an empty key.
                                    partyMast.PartyMastId = SPService.GetNewPrimaryIdSmall("PartyMast") ?? "";
                                    partyNumber = "partyNumber";
                                    // The returned numbers are spread over the graph: vcNo fills
                                    // Vcno, pPfix and sPfix fill Pfix and Sfix, and no.no becomes
                                    // both the party's PartyNo and the photo's PartyNo.
                                    var no = SPService.NumberGeneration(
                                        context,
                                        partyNomastID,
                                        locID,
                                        phId,
                                        secID,
                                        dt,
                                        districtId,
                                        talukId,
                                        districtCode,
                                        talukCode,
                                        locPfix,
                                        secPfix,
                                        parentIdPfix,
                                        AddSq);

                                    partyMast.PartyMastId = partyMast.PartyMastId;
                                    partyMast.AskMem = 0;
                                    partyMast.MobileCode = "091";
                                    partyMast.BirthDt = null;
                                    partyMast.CasteId = null;
                                    // Dt keeps only the UTC date and EDt uses local time. CDt is
                                    // overwritten below with the full UTC timestamp, which is the
                                    // value saved.
                                    partyMast.CDt = DateTime.Today;
                                    partyMast.ComAddMastID = null;
                                    partyMast.ComAddressId = null;
                                    partyMast.DoorNo = "";
                                    partyMast.Dt = serverDt.Date;
                                    partyMast.EDt = DateTime.Now;
                                    partyMast.CDt = serverDt;
                                    partyMast.ExpireDt = null;

                                    partyMast.ExtCode = "";
                                    partyMast.ExtPhoto = 0;
                                    partyMast.Vcno = no.vcNo;
                                    partyMast.SlNo = 0;
                                    partyMast.R = 0;
                                    partyMast.QuickAdd = 0;
                                    partyMast.LocId = model.loginModel.ActivePhId;
                                    partyMast.NoEntryType = 1;
                                    partyMast.phid = model.loginModel.ActivePhId;
                                    partyMast.isFromCenter = 0;
                                    partyMast.IspmtAsPrst = 0;
                                    partyMast.IsExpired = 0;
                                    partyMast.MemNoVcno = 0;
                                    partyMast.Type = 3;
                                    partyMast.AskMem = 0;
                                    partyMast.ExtPhoto = 0;
                                    partyMast.OrgTypeId = "#INDIVIDUAL";
                                    // ParentId "#C" together with mid "BCUSTMAST#" are the markers
                                    // that GetMemListGrid, GetMemListGridByOcc and
                                    // GetMemListGridTopList filter members by.
                                    partyMast.ParentId = "#C";
                                    partyMast.SDID = userModel.SDID;
                                    partyMast.FaxNo = "";
                                    partyMast.Grade = "";
                                    partyMast.IntroName = "";
                                    partyMast.MemHdPfix = "";
                                    partyMast.MemNoPfix = "";
                                    partyMast.MemNoVcno = 0;
                                    partyMast.MemNoSfix = "";
                                    partyMast.Pzero = string.Empty;
                                    partyMast.MemNoPzero = string.Empty;
                                    partyMast.MemShortAc = " ";


                                    partyMast.RefNo = "";

                                    partyMast.MobileNo1 = " ";
                                    partyMast.MemberNo = "";
                                    partyMast.OfficePhoneCode = "";
                                    partyMast.OfficePhoneNo = "";

                                    partyMast.Pfix = no.pPfix;
                                    partyMast.Sfix = no.sPfix;
                                    partyMast.PanNo = "";

                                    partyMast.salute = "";
                                    // This later assignment wins over the earlier value of 1, so
                                    // NoEntryType is saved as 0.
                                    partyMast.NoEntryType = 0;
                                    partyMast.ResPhoneCode = "";
                                    partyMast.ResPhoneNo = "";
                                    partyMast.Tno = transNumber;
                                    partyMast.FirstName = string.Empty;
                                    // Each audit field falls back to nameof(KnownUser.SELF), the
                                    // string "SELF", when the caller's username or id is null.
                                    partyMast.UC = userModel.username == null ? nameof(KnownUser.SELF) : userModel.username;
                                    partyMast.Ucid = userModel.Id == null ? nameof(KnownUser.SELF) : userModel.Id;
                                    partyMast.uid = userModel.Id == null ? nameof(KnownUser.SELF) : userModel.Id;
                                    partyMast.UN = userModel.username == null ? nameof(KnownUser.SELF) : userModel.username;
                                    partyMast.OID = userModel.Id == null ? nameof(KnownUser.SELF) : userModel.Id;
                                    partyMast.AP = userModel.username == null ? nameof(KnownUser.SELF) : userModel.username;
                                    partyMast.AId = userModel.Id == null ? nameof(KnownUser.SELF) : userModel.Id;
                                    partyMast.LastName = string.Empty;
                                    partyMast.SecId = model.loginModel.ActiveSecId;
                                    partyMast.mid = "BCUSTMAST#";
                                    partyMast.PartyNo = no.no;
                                    partyMast.T = 0;
                                    // Records the same numbering key that was passed to
                                    // NumberGeneration above.
                                    partyMast.NoMastId = partyNomastID;
                                    partyMast.Add3 = " ";
                                    // Null address parts become a single space, and these padded
                                    // values are then copied into the address row.
                                    partyMast.Add2 = partyMast.Add2 == null ? " " : partyMast.Add2;
                                    partyMast.PinCode = partyMast.PinCode == null ? " " : partyMast.PinCode;
                                    partyMast.post = partyMast.post == null ? " " : partyMast.post;
                                    // PartyExtra is keyed by the new party id plus "_1" and linked
                                    // back through PartyMastId.
                                    partyMast.PartyExtra.PartyMastId = partyMast.PartyMastId;
                                    partyMast.PartyExtra.PartyExtraID = partyMast.PartyMastId + "_1";
                                    partyMast.PartyExtra.R = 0;
                                    partyMast.PartyExtra.T = 0;
                                    partyMast.PartyExtra.SlNo = 0;
                                    partyMast.PartyExtra.LocID = model.loginModel.ActivePhId;
                                    partyMast.PartyExtra.EDt = DateTime.Now;
                                    partyMast.PartyExtra.phid = model.loginModel.ActivePhId;
                                    partyMast.PartyExtra.TNo = transNumber;
                                    partyMast.PartyExtra.IsRcvForm15 = 0;
                                    partyMast.PartyExtra.RationCrdNo = " ";
                                    partyMast.PartyExtra.VoterIdNo = " ";
                                    partyMast.PartyExtra.TotFMembers = 0;
                                    partyMast.PartyExtra.TotDepdents = 0;
                                    partyMast.PartyExtra.IdNtMark1 = " ";
                                    partyMast.PartyExtra.IdNtMark2 = " ";
                                    partyMast.PartyExtra.IsMemGrp = 0;
                                    partyMast.PartyExtra.OrgAcNo = " ";
                                    partyMast.PartyExtra.Minor = 0;
                                    partyMast.PartyExtra.AddProofType = 0;
                                    partyMast.PartyExtra.PassportNo = " ";
                                    partyMast.PartyExtra.DLNo = " ";
                                    partyMast.PartyExtra.BloodGroup = " ";
                                    partyMast.PartyExtra.IsSms = 0;
                                    partyMast.PartyExtra.IsEmail = 0;
                                    partyMast.PartyExtra.AgeOnOpDt = 0;
                                    partyMast.PartyExtra.DOBProofType = 0;
                                    partyMast.PartyExtra.IsPausePost = 0;
                                    partyMast.PartyExtra.IsBorrower = 0;
                                    partyMast.PartyExtra.PFNo = " ";
                                    partyMast.PartyExtra.RationCrdType = 0;
                                    partyMast.PartyExtra.IsHandiCap = 0;
                                    partyMast.PartyExtra.RupayCardNo = " ";
                                    partyMast.PartyExtra.IsIVR = 0;
                                    partyMast.PartyExtra.GstNo = " ";
                                    partyMast.PartyExtra.IFSCcode = " ";
                                    partyMast.PartyExtra.FMNO = " ";
                                    partyMast.PartyExtra.IsFMHead = 0;
                                    partyMast.PartyExtra.RDNo = " ";
                                    partyMast.PartyExtra.MaritalStatus = " ";
                                    partyMast.PartyExtra.EKYCNo = " ";
                                    partyMast.PartyExtra.StudyYear = " ";
                                    partyMast.PartyExtra.MName = " ";
                                    partyMast.PartyExtra.MMobileNo = " ";
                                    partyMast.PartyExtra.FMobileNo = " ";
                                    partyMast.PartyExtra.FarmerIdNo = " ";
                                    partyMast.PartyExtra.FAadharIdNo = " ";
                                    partyMast.PartyExtra.MAadharIdNo = " ";
                                    partyMast.PartyExtra.ResType = 0;
                                    // Overwritten two lines down by the Aadhaar number on the
                                    // request's PartyExtra, which is the value stored and the one
                                    // checked for duplicates.
                                    partyMast.PartyExtra.AadharIdNo = model.partyMast.AadharIdNo;
                                    partyMast.PartyExtra.OID = userModel.Id == null ? nameof(KnownUser.SELF) : userModel.Id;
                                    partyMast.PartyExtra.AadharIdNo = model.partyMast.PartyExtra.AadharIdNo;
                                    // The address copies the party's own name, contact and pin
                                    // fields and uses the same id pattern as PostAddress.
                                    partyMast.address.AddressId = partyMast.PartyMastId + "_1";
                                    partyMast.address.SlNo = 0;
                                    partyMast.address.AddcategoryId = string.Empty;
                                    partyMast.address.PartyMastId = partyMast.PartyMastId;
                                    partyMast.address.Name = partyMast.Name;
                                    partyMast.address.Pname = partyMast.Pname;
                                    partyMast.address.DoorNo = string.Empty;
                                    partyMast.address.Add1 = partyMast.Add1;
                                    partyMast.address.Add2 = partyMast.Add2;
                                    partyMast.address.Add3 = string.Empty;
                                    partyMast.address.post = partyMast.post;
                                    partyMast.address.PinCode = partyMast.PinCode;
                                    partyMast.address.R = 0;
                                    partyMast.address.T = 0;

                                    partyMast.address.BID = string.Empty;
                                    partyMast.address.LocId = model.loginModel.ActivePhId;
                                    partyMast.address.EDT = serverDt;
                                    partyMast.address.Prelation = partyMast.Prelation;
                                    partyMast.address.salute = string.Empty;
                                    partyMast.address.phid = model.loginModel.ActivePhId;
                                    partyMast.address.ComPhonecode = string.Empty;
                                    partyMast.address.ComPhoneNo = string.Empty;
                                    partyMast.address.MobileNo = partyMast.MobileNo;
                                    partyMast.address.OrgSaluteId = string.Empty;
                                    partyMast.address.Tno = transNumber;
                                    partyMast.address.PinMastId = partyMast.PinMastId;
                                    partyMast.address.MobileCode = "091";
                                    partyMast.address.ComAddMastID = string.Empty;
                                    partyMast.address.Lat = 0.000000M;
                                    partyMast.address.Lon = 0.000000M;
                                    // Unlike the extra and address rows, the photo gets its own id
                                    // from the PhotoMast sequence instead of the "_1" suffix.
                                    var photoMastId = SPService.GetNewPrimaryIdSmall("PhotoMast") ?? "";
                                    partyMast.PhotoMast.PhotoMastID = photoMastId;
                                    // The image comes from the request's nested PhotoMast, so the
                                    // request must carry a PhotoMast object even when there is no
                                    // image.
                                    partyMast.PhotoMast.ImageData = model.partyMast.PhotoMast.ImageData;
                                    partyMast.PhotoMast.PartyMastId = partyMast.PartyMastId;
                                    partyMast.PhotoMast.LocID = model.loginModel.ActivePhId;
                                    partyMast.PhotoMast.EDt = DateTime.Now;
                                    partyMast.PhotoMast.CDt = serverDt;
                                    partyMast.PhotoMast.R = 0;
                                    partyMast.PhotoMast.T = 0;
                                    partyMast.PhotoMast.SlNo = 0;
                                    partyMast.PhotoMast.mid = "#BPHOTOMAST#";
                                    partyMast.PhotoMast.TNo = transNumber;
                                    partyMast.PhotoMast.ImageCode = "P";
                                    partyMast.PhotoMast.PartyNo = no.no;
                                    partyMast.PhotoMast.Name = model.partyMast.Name;
                                    partyMast.PhotoMast.ExtType = ".jpg";
                                    partyMast.PhotoMast.BlobCDt = null;
                                    partyMast.PhotoMast.phid = model.loginModel.ActivePhId;
                                    partyMast.PhotoMast.UC = userModel.username == null ? nameof(KnownUser.SELF) : userModel.username;
                                    partyMast.PhotoMast.UCID = userModel.Id == null ? nameof(KnownUser.SELF) : userModel.Id;
                                    partyMast.PhotoMast.UID = userModel.Id == null ? nameof(KnownUser.SELF) : userModel.Id;
                                    partyMast.PhotoMast.UN = userModel.username == null ? nameof(KnownUser.SELF) : userModel.username;
                                    partyMast.PhotoMast.OID = userModel.Id == null ? nameof(KnownUser.SELF) : userModel.Id;
                                    partyMast.PhotoMast.AP = userModel.username == null ? nameof(KnownUser.SELF) : userModel.username;
                                    partyMast.PhotoMast.AID = userModel.Id == null ? nameof(KnownUser.SELF) : userModel.Id;
                                    partyMast.PhotoMast.SecID = model.loginModel.ActiveSecId;
                                }
                                // The extra, address and photo rows reach the database through
                                // partyMast's navigation properties; none of them is added on its
                                // own here.
                                partyMastUnitOfWork.partyMast.Add(partyMast);
                                partyMastUnitOfWork.Complete();
                                // Mapped before Commit, so if the commit throws, result.partyMast
                                // is already filled while IsValid stays false.
                                result.partyMast = Mapper.Map<PartyMast>(partyMast);
                                DBTrans.Commit();
                                result.EntryResponse.IsValid = true;
                            }
                        });
                }
                catch (Exception ex)
                {
                    // Catches failures from id generation through commit. Nothing from the
                    // transaction is kept, because it was disposed without being committed.
                    result.EntryResponse.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                }
            }
            else if (string.IsNullOrEmpty(model.partyMast.PartyMastId))
            {
                // Single throws unless exactly one party has this mobile number, and R is not
                // filtered here. This branch has no try block and does not set IsValid.
                var partyByMobile = partyMastUnitOfWork.partyMast.GetAsQuery(i => i.MobileNo == model.partyMast.MobileNo).Single();
                partyByMobile.MemHdId = model.partyMast.MemHdId;
                partyByMobile.MemId = model.partyMast.MemId;
                partyMastUnitOfWork.partyMast.Update(partyByMobile);
                partyMastUnitOfWork.Complete();
            }
            else
            {
                try
                {
                    // The party is loaded untracked with PhotoMast and address, then
                    // Mapper.Map(source, destination) copies the model onto it. Fields the mapping
                    // leaves alone therefore keep their stored values when Update and Complete
                    // save it.
                    var partyMast = partyMastUnitOfWork.partyMast.AsNoTracking().Where(i => i.PartyMastId == model.partyMast.PartyMastId).Include(i => i.PhotoMast).Include(i => i.address).Single();
                    partyMast = Mapper.Map(model.partyMast, partyMast);
                    partyMastUnitOfWork.partyMast.Update(partyMast);
                    partyMastUnitOfWork.Complete();
                    result.partyMast = Mapper.Map<PartyMast>(partyMast);
                    // The update branch reports the party id in the response along with IsValid
                    // true.
                    result.EntryResponse.Id = partyMast.PartyMastId;
                    result.EntryResponse.IsValid = true;
                    return result;
                }
                catch (Exception ex)
                {
                    result.EntryResponse.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                    return result;
                }
            }
            return result;
        }
        /// <summary>
        /// Returns up to five share-capital accounts (AcSuperId "#ACMASSHARECAPITAL", Type 3) that
        /// have no live voucher (R and T 0) whose AcHeadId equals the account id. There is no
        /// ordering, so the database picks which five.
        /// </summary>
        public async Task<IQueryable<MemListGrid>> GetMemListGridByAsOnDate(DateTime ToDate)
        {
            // A null AcHeadId is mapped to an empty string so the NOT IN list holds no NULL. In
            // SQL, a NULL in that list makes every NOT IN test unknown, which would exclude every
            // account.
            return await Task.FromResult(this.context.AcMast.Where(acmast => !context.voucher.Where(voucher => voucher.R == 0 && voucher.T == 0).Select(voucher => voucher.AcHeadId ?? string.Empty).Contains(acmast.AcMastId) && acmast.AcSuperId == "#ACMASSHARECAPITAL" && acmast.Type == 3).Select(acmast => new MemListGrid
            {
                Id = acmast.Account,
                Name = acmast.name,
                Email = acmast.Email,
                MobileNo = acmast.MobileNo,
            }).Take(5));

        }
        /// <summary>
        /// Lists live members (R 0, mid "BCUSTMAST#", ParentId "#C") with at least one order in
        /// PaymentStatus.InProgress, newest CDt first. Columns drawn from AcMast, ITMast and
        /// MemberShipView are correlated subqueries taking the first match. A party with several
        /// accounts shows one of them, and a party with none shows null.
        /// </summary>
        public async Task<IQueryable<MemListGrid>> GetMemListGrid()
        {
            return await Task.FromResult(context.partyMast.Where(partymast => context.OrderMast.Where(ordermast => ordermast.PaymentStatus == (short)PaymentStatus.InProgress).Select(ordermast => ordermast.PartymastId).Contains(partymast.PartyMastId) && partymast.R == 0 && partymast.mid == "BCUSTMAST#" && partymast.ParentId == "#C").Select(partymast => new MemListGrid
            {
                Id = context.AcMast.Where(a => a.PartyMastId == partymast.PartyMastId && a.R == 0).Select(a => a.AcMastId).FirstOrDefault(),
                AadharIdNo = partymast.PartyExtra.AadharIdNo,
                Name = partymast.Name,
                Email = partymast.Email,
                MobileNo = partymast.MobileNo,
                CDt = partymast.CDt,
                MemberPlan = context.AcMast.Where(a => a.PartyMastId == partymast.PartyMastId && a.R == 0).Select(a => context.ITMast.Where(i => i.ITMastId == a.DesignationId).Select(i => i.ItName).FirstOrDefault()).FirstOrDefault(),
                TradeCode = context.Set<Database.Core.Domain.MemberShipView>().Where(i => i.PartyMastId == partymast.PartyMastId).Select(i => i.TradeCode).FirstOrDefault(),
                AmcStartDt = context.Set<Database.Core.Domain.MemberShipView>().Where(i => i.PartyMastId == partymast.PartyMastId).Select(i => i.AmcStartDt).FirstOrDefault(),

            }).OrderByDescending(partymast => partymast.CDt));
        }
        /// <summary>
        /// Selects live PartyExtra rows whose latest MemberShipView AmcEndDt lies within FromDt to
        /// ToDt inclusive. With a range of day 30 to day 60, a party whose rows end on day 10 and
        /// day 40 qualifies, because the maximum, 40, is in range. Parties without MemberShipView
        /// rows have a null maximum and drop out.
        /// </summary>
        public async Task<IQueryable<MemListGrid>> GetMemExpiryList(DateTime FromDt, DateTime ToDt, string Message)
        {
            var entries = context.partyExtra;
            return await Task.FromResult(entries.Where(PartyExtra => PartyExtra.R == 0 && context.Set<Database.Core.Domain.MemberShipView>().Where(i => i.PartyMastId == PartyExtra.PartyMastId).Max(i => i.AmcEndDt) >= FromDt && context.Set<Database.Core.Domain.MemberShipView>().Where(i => i.PartyMastId == PartyExtra.PartyMastId).Max(i => i.AmcEndDt) <= ToDt).Select(partyExtra => new MemListGrid
            {
                AadharIdNo = partyExtra.AadharIdNo,
                Name = context.partyMast.Where(p => p.PartyMastId == partyExtra.PartyMastId).Select(p => p.Name).FirstOrDefault(),
                MobileNo = context.partyMast.Where(p => p.PartyMastId == partyExtra.PartyMastId).Select(p => p.MobileNo).FirstOrDefault(),
                Email = context.partyMast.Where(p => p.PartyMastId == partyExtra.PartyMastId).Select(p => p.Email).FirstOrDefault(),
                MemberPlan = context.AcMast.Where(a => a.PartyMastId == partyExtra.PartyMastId && a.R == 0).Select(a => context.ITMast.Where(i => i.ITMastId == a.DesignationId).Select(i => i.ItName).FirstOrDefault()).FirstOrDefault(),
                TradeCode = context.Set<Database.Core.Domain.MemberShipView>().Where(i => i.PartyMastId == partyExtra.PartyMastId).Select(i => i.TradeCode).FirstOrDefault(),
                AmcStartDt = context.Set<Database.Core.Domain.MemberShipView>().Where(i => i.PartyMastId == partyExtra.PartyMastId).Select(i => i.AmcStartDt).FirstOrDefault(),
                AmcEndDt = context.Set<Database.Core.Domain.MemberShipView>().Where(i => i.PartyMastId == partyExtra.PartyMastId).Max(i => i.AmcEndDt)
            }));



        }
        /// <summary>
        /// Joins share-capital accounts (Type 3, R 0) to their party and the party's village, then
        /// filters by district. TalukId and AreaId narrow the result only when non-empty, so ("D1",
        /// "", "A5") keeps every taluk of D1 but only area A5. The inner joins drop accounts whose
        /// party or village row is missing.
        /// </summary>
        public async Task<IQueryable<MemListGrid>> MemAreaListGrid(string DistrictId, string TalukId, string AreaId)
        {
            return await Task.FromResult(context.AcMast.Where(a => a.AcSuperId == "#ACMASSHARECAPITAL" && a.Type == 3 && a.R == 0)
                .Join(context.partyMast, a => a.PartyMastId, p => p.PartyMastId, (a, p) => new { a, p })
                .Join(context.Set<Database.Core.Domain.Village>(), h => h.p.VillageId, v => v.villageId, (h, v) => new { h.a, h.p, v })
                .Where(h => h.v.DistrictId == DistrictId && (string.IsNullOrEmpty(TalukId) || h.v.talukid == TalukId) && (string.IsNullOrEmpty(AreaId) || h.p.AreaId == AreaId))
                .Select(h => new MemListGrid
            {
                Name = h.a.name,
                Id = h.a.Account,
                R = h.a.R,
                Accountk = h.a.Accountk,
                MobileNo = h.a.MobileNo,
                Email = h.p.Email,
                AadharIdNo = h.p.PartyExtra.AadharIdNo,
                AreaId = h.p.AreaId,
                Valaya = context.AllMast.Where(i => i.AllMastId == h.p.AreaId).Select(i => i.Name).FirstOrDefault(),
                MemberPlan = context.ITMast.Where(i => i.ITMastId == h.a.DesignationId).Select(i => i.ItName).FirstOrDefault(),
                TradeCode = context.Set<Database.Core.Domain.MemberShipView>().Where(i => i.AcMastId == h.a.AcMastId).Select(i => i.TradeCode).FirstOrDefault(),
                CDt = h.a.CDT
            }));
        }
        /// <summary>
        /// "NA" selects members with no occupation: it becomes null, and EF translates equality
        /// with a null variable as IS NULL. The GroupJoin, SelectMany and DefaultIfEmpty steps form
        /// a left join, so OccupationName is null when no AllMast row matches.
        /// </summary>
        public async Task<IQueryable<MemListGrid>> GetMemListGridByOcc(string OccupationId)
        {

            OccupationId = OccupationId == "NA" ? null : OccupationId;

            return await Task.FromResult(context.partyMast.AsNoTracking().GroupJoin(context.AllMast.AsNoTracking(),
                          partyMast => partyMast.OccupationId,
                          occupation => occupation.AllMastId,
                          (partyMast, occupation) => new { partyMast, occupation }
                          ).SelectMany(h => h.occupation.DefaultIfEmpty(), (h, occupation) => new { h.partyMast, occupation }).Where(i => i.partyMast.R == 0 && i.partyMast.mid == "BCUSTMAST#" && i.partyMast.ParentId == "#C" && i.partyMast.OccupationId == OccupationId)
                        .Select(h => new MemListGrid
                        {
                            Id = h.partyMast.PartyMastId,
                            Name = h.partyMast.Name,
                            Email = h.partyMast.Email,
                            MobileNo = h.partyMast.MobileNo,
                            R = h.partyMast.R,
                            T = h.partyMast.T,
                            OccupationName = h.occupation.Name,
                            CDt = h.partyMast.CDt
                        }).AsQueryable());
        }
        /// <summary>
        /// The ten newest live members by CDt. The inner join on PartyExtra leaves out parties that
        /// have no extra row.
        /// </summary>
        public async Task<IQueryable<MemListGrid>> GetMemListGridTopList()
        {
            return await Task.FromResult((from partyMast in context.partyMast.AsNoTracking()
                                          join partyextra in context.partyExtra.AsNoTracking() on partyMast.PartyMastId equals partyextra.PartyMastId
                                          where partyMast.R == 0 && partyMast.mid == "BCUSTMAST#" && partyMast.ParentId == "#C"
                                          orderby partyMast.CDt descending
                                          select new MemListGrid
                                          {
                                              // Id here is the party id, whereas GetMemListGrid
                                              // puts an AcMastId in Id and the account-based grids
                                              // put the Account number there.
                                              Id = partyMast.PartyMastId,
                                              Name = partyMast.Name,
                                              Email = partyMast.Email,
                                              MobileNo = partyMast.MobileNo,
                                              AadharIdNo = partyextra.AadharIdNo
                                          }).Take(10));
        }
        /// <summary>
        /// Loads every LocSec row without a filter; callers then find location and section prefixes
        /// in memory by LocSecId.
        /// </summary>
        public List<LocSec> GetLocSec()
        {
            return LocSecRepository.AsNoTracking()
                    .Select(LocSec => new LocSec
                    {
                        LocSecId = LocSec.LocSecId,
                        BrPfix = LocSec.BrPfix,
                        name = LocSec.name,
                        SDID = LocSec.SDID
                    }).ToList();
        }
        /// <summary>
        /// Id is an AcMastId. The live account and its live party must each exist exactly once or
        /// Single throws, and the mapped party is returned with that account id added.
        /// </summary>
        public async Task<PartyMast> GetIdCardDet(string Id)
        {
            PartyMastModel model = new PartyMastModel();
            var acMast = AcMastRepository.GetAsQuery(i => i.AcMastId == Id && i.R == 0).Single();
            var Party = partyMastUnitOfWork.partyMast.GetAsQuery(i => i.PartyMastId == acMast.PartyMastId && i.R == 0).Include(i => i.PartyExtra).Single();
            model.partyMast = Mapper.Map<PartyMast>(Party);
            model.partyMast.AcMastId = acMast.AcMastId;
            return model.partyMast;
        }
        /// <summary>
        /// Same account filter as GetMemListGridByAsOnDate, without the five-row limit.
        /// </summary>
        public async Task<IQueryable<MemListGrid>> GetMemberFailedListGrid()
        {
            var entries = context.AcMast
            .Where(acmast => !context.voucher
                .Where(voucher => voucher.R == 0 && voucher.T == 0)
                .Select(voucher => voucher.AcHeadId ?? string.Empty)
                .Contains(acmast.AcMastId) && acmast.AcSuperId == "#ACMASSHARECAPITAL" && acmast.Type == 3)
            .Select(acmast => new MemListGrid
            {
                Id = acmast.Account,
                Name = acmast.name,
                Email = acmast.Email,
                MobileNo = acmast.MobileNo,
            });

            return await Task.FromResult(entries.AsQueryable());
        }
        /// <summary>
        /// Live parties with any order whose PaymentStatus equals 1, unordered and unlimited, with
        /// only name, email and mobile filled.
        /// </summary>
        public async Task<IQueryable<MemListGrid>> GetMemFailedListGridTop()
        {
            var entries = context.partyMast.Where(partymast => context.OrderMast.Where(ordermast => ordermast.PaymentStatus == 1).Select(ordermast => ordermast.PartymastId).Contains(partymast.PartyMastId) && partymast.R == 0).Select(partymast => new MemListGrid
            {
                Name = partymast.Name,
                Email = partymast.Email,
                MobileNo = partymast.MobileNo,


            });
            return await Task.FromResult(entries.AsQueryable());

        }
        /// <summary>
        /// Same filter as GetMemFailedListGridTop, also returning CDt and ordered newest first.
        /// </summary>
        public async Task<IQueryable<MemListGrid>> GetMemFailedListGridTopList()
        {
            var entries = context.partyMast.Where(partymast => context.OrderMast.Where(ordermast => ordermast.PaymentStatus == 1).Select(ordermast => ordermast.PartymastId).Contains(partymast.PartyMastId) && partymast.R == 0).Select(partymast => new MemListGrid
            {
                Name = partymast.Name,
                Email = partymast.Email,
                MobileNo = partymast.MobileNo,
                CDt = partymast.CDt
            }).OrderByDescending(partymast => partymast.CDt);
            return await Task.FromResult(entries.AsQueryable());

        }
        /// <summary>
        /// Every share-capital account of Type 3, whatever its R value; Amount is converted to text
        /// inside the query.
        /// </summary>
        public async Task<IQueryable<MemListGrid>> GetMemPendingListGrid()
        {
            return await Task.FromResult(context.AcMast.AsNoTracking().Where(AcMast => AcMast.AcSuperId == "#ACMASSHARECAPITAL" && AcMast.Type == 3).Select(AcMast => new MemListGrid
            {
                Id = AcMast.Account,
                PartyMastId = AcMast.PartyMastId,
                Name = AcMast.name,
                Email = AcMast.Email,
                MobileNo = AcMast.MobileNo,
                Amount = AcMast.Amount.ToString(),
                CDt = AcMast.CDT

            }));
        }

        /// <summary>
        /// Finds a live party by mobile number or Aadhaar number; a null argument switches off its
        /// half of the OR, so two nulls match nothing and return null. Without ordering, the
        /// database picks among several matches. AcMastId is the party's first live account, or
        /// null when it has none.
        /// </summary>
        public async Task<PartyModel> GetPartyMastByNo(string MobileNo, string AdharNo)
        {
            var Entries = context.partyMast.AsNoTracking()
                .Join(context.partyExtra.AsNoTracking(),
                      PartyMast => PartyMast.PartyMastId,
                      PartyExtra => PartyExtra.PartyMastId,
                       (PartyMast, PartyExtra) => new { PartyMast, PartyExtra }
                       ).Where(h => (MobileNo != null && h.PartyMast.MobileNo == MobileNo || AdharNo != null && h.PartyExtra.AadharIdNo == AdharNo) && h.PartyMast.R == 0).Select(h => new PartyModel
                       {
                           name = h.PartyMast.Name,
                           MobileNo = h.PartyMast.MobileNo,
                           AadharIdNo = h.PartyExtra.AadharIdNo,
                           PartyMastId = h.PartyMast.PartyMastId,
                           AcMastId = context.AcMast.Where(a => a.PartyMastId == h.PartyMast.PartyMastId && a.R == 0).Select(a => a.AcMastId).FirstOrDefault()
                       });

            return await Task.FromResult(Entries.FirstOrDefault());
        }
        /// <summary>
        /// Same lookup as GetPartyMastByNo but without the AcMast subquery, so AcMastId stays
        /// unset.
        /// </summary>
        public async Task<PartyModel> GetPartyMastByNo1(string MobileNo, string AdharNo)
        {
            var Entries = context.partyMast.AsNoTracking()
                .Join(context.partyExtra.AsNoTracking(),
                      PartyMast => PartyMast.PartyMastId,
                      PartyExtra => PartyExtra.PartyMastId,
                       (PartyMast, PartyExtra) => new { PartyMast, PartyExtra }
                       ).Where(h => (MobileNo != null && h.PartyMast.MobileNo == MobileNo || AdharNo != null && h.PartyExtra.AadharIdNo == AdharNo) && h.PartyMast.R == 0).Select(h => new PartyModel
                       {
                           name = h.PartyMast.Name,
                           MobileNo = h.PartyMast.MobileNo,
                           AadharIdNo = h.PartyExtra.AadharIdNo,
                           PartyMastId = h.PartyMast.PartyMastId
                       });

            return await Task.FromResult(Entries.FirstOrDefault());
        }

        /// <summary>
        /// Builds an id-card link on baseUrl, emails it to the party's address and reports IsValid
        /// true. An exception from SendEmailAsync propagates to the caller instead of producing an
        /// invalid response.
        /// </summary>
        public async Task<EntryResponse> SendMailToGetIdCard(PartyMastModel PartyMastModel, UserModel userModel, string baseUrl)
        {
            EntryResponse response = new EntryResponse();
            string url;
            // The pages send the mobile, Aadhaar and payment id base64-encoded, as the card page reads them.
            Func<string, string> Encode = value => Uri.EscapeDataString(value ?? "");
            // EndUser registrations add the payment id (ExtCode) and the account id to the link;
            // other types send only mobile, Aadhaar and RegType.
            if (PartyMastModel.partyMast.RegType == "EndUser")
            {
                url = "https://" + baseUrl + $"/GenEndUserIdCard?MobileNo={Encode(PartyMastModel.partyMast.MobileNo)}" +
                                              $"&&AadharIdNo={Encode(PartyMastModel.partyMast.AadharIdNo)}" +
                                              $"&&PaymentId={Encode(PartyMastModel.partyMast.ExtCode)}" +
                                              $"&&RegType={PartyMastModel.partyMast.RegType}" +
                                              $"&&AcMastId={PartyMastModel.partyMast.AcMastId}";
                string hlink = String.Format("<a href=\"{0}\">{1}</a>", url, "Download Id Card");



            }
            else
            {
                url = "https://" + baseUrl + $"/GenEndUserIdCard?MobileNo={Encode(PartyMastModel.partyMast.MobileNo)}" +
                                              $"&&AadharIdNo={Encode(PartyMastModel.partyMast.AadharIdNo)}" +
                                              $"&&RegType={PartyMastModel.partyMast.RegType}";
                string hlink = String.Format("<a href=\"{0}\">{1}</a>", url, "Download Id Card");

            }

            // In this verbatim string each doubled quote becomes one quote, which is how url ends
            // up inside the href attribute. The tenant contact address is concatenated into the
            // text.
            string Body = @"
                        <p  class=\""mb-2\"">Welcome to our Community.</p>
                        
                        
                        <p class=\""mx-2\"">We have Received your Registration and your payment.Thank You!</p>
                        <p><a href=""" + url + @""">Download Id Card</a></p>
                       
                        <p>If we got any Information wrong, please contact us Immediately by providing your Member registered Aadhar Number and Registered phone Number.</p>
                        <p>You can contact us through this email Id <a href=>" + TenantGetter.email + @"</a></p>
                    
            ";
            await EmailService.SendEmailAsync(PartyMastModel.partyMast.Email, "Membership Registration", Body);
            response.IsValid = true;
            return response;
        }
        /// <summary>
        /// Emails a rejection notice with Reason concatenated into the HTML body as given, and
        /// always reports IsValid true once the send completes.
        /// </summary>
        public async Task<EntryResponse> SendRejectMail(string Email, string Reason, UserModel userModel, string baseUrl)
        {
            EntryResponse response = new EntryResponse();

            string Body = @"
                        <p class=\""mx-2\"">We have Received your Registration.</p>
                        <p>Reason: " + Reason + @"</p>
                       
                        <p  class=\""mb-2\"">As we mentioned in Terms and conditions,Same community members can apply for membership. However, membership fees are non-refundable. </p>
                       
                        <p>If we got any Information wrong, please contact us Immediately by providing your Member registered Aadhar Number.</p>
                        <p>You can contact us through this email Id <a href=>" + TenantGetter.email + @"</a></p>
                    
            ";
            await EmailService.SendEmailAsync(Email, "Membership Registration", Body);
            return new EntryResponse
            {
                IsValid = true
            };
        }
        /// <summary>
        /// This overload mails the party a welcome text without a link or a reason, under the same
        /// subject as the other membership mails.
        /// </summary>
        public async Task<EntryResponse> SendRejectMail(PartyMastModel PartyMastModel, UserModel userModel, string baseUrl)
        {
            EntryResponse response = new EntryResponse();

            string Body = @"
                        <p  class=\""mb-2\"">Welcome to our Community.</p>
                        
                        
                        <p class=\""mx-2\"">We have Received your Registration and your payment.Thank You!</p>
                       
                        <p>If we got any Information wrong, please contact us Immediately by providing your Member registered Aadhar Number and Registered phone Number.</p>
                        <p>You can contact us through this email Id <a href=>" + TenantGetter.email + @"</a></p>
                    
            ";
            await EmailService.SendEmailAsync(PartyMastModel.partyMast.Email, "Membership Registration", Body);
            return new EntryResponse
            {
                IsValid = true
            };
        }
        /// <summary>
        /// Blocks on the async send with GetAwaiter().GetResult(), so synchronous callers such as
        /// the reminder loop get the original exception rather than an AggregateException.
        /// </summary>
        public EntryResponse SendMailToRenew(string Message, string EmailId)
        {
            EntryResponse response = new EntryResponse();

            EmailService.SendEmailAsync(EmailId, "Membership Registration", Message).GetAwaiter().GetResult();
            return new EntryResponse
            {
                IsValid = true
            };
        }
        /// <summary>
        /// Live AllMast rows of type 2 (R and T 0) under the given EntityId, reduced to name,
        /// entity id and id.
        /// </summary>
        public List<AllMast> GetMuttGotraById(string EntityId)
        {
            return AllMastRepository.AsNoTracking().Where(i => i.type == 2 && i.EntityId == EntityId && i.R == 0 && i.T == 0)
                 .Select(AllMast => new AllMast
                 {
                     Name = AllMast.Name,
                     EntityId = AllMast.EntityId,
                     AllMastId = AllMast.AllMastId
                 }).ToList();
        }

        /// <summary>
        /// Builds a one-item list for the id page. MobileNo may hold either a mobile number or an
        /// Aadhaar number: the party is found by mobile first, then through PartyExtra.AadharIdNo.
        /// An empty list means neither matched.
        /// </summary>
        public async Task<List<MemIdModel>> GetIdInf(string MobileNo, string AcMastId)
        {
            var Year = "";
            var month1 = "";
            var month = "";
            var Month = month1 + month;




            var memIds = new List<MemIdModel>();
            // The mobile lookup uses Single, so two live parties sharing a mobile throw. The
            // Aadhaar fallback uses SingleOrDefault, which returns null for none but still throws
            // for several.
            var PartyMast =  context.partyMast.AsNoTracking().Where(i => i.MobileNo == MobileNo && i.R == 0).ToList().Any() ? context.partyMast.AsNoTracking().Where(i => i.MobileNo == MobileNo && i.R == 0).Single() :
                 context.partyExtra.AsNoTracking()
                        .Where(i => i.AadharIdNo == MobileNo && i.R == 0)
                        .Select(i => i.partymast)
                        .SingleOrDefault(); if (PartyMast == null) return memIds; var PartyMastId = PartyMast.PartyMastId;

            // Turns the argument into the party's real mobile number, so a caller who passed an
            // Aadhaar number still gets a mobile in the result.
            var partyByMobile = context.partyMast
      .FirstOrDefault(p => p.MobileNo == MobileNo && p.R == 0);

            if (partyByMobile != null)
            {
                MobileNo = partyByMobile.MobileNo;
            }
            else
            {
                MobileNo = context.partyExtra
                    .Where(i => i.AadharIdNo == MobileNo && i.R == 0)
                    .Select(i => i.partymast.MobileNo)
                    .FirstOrDefault();
            }

            // Falls back to empty entities when there is no live photo or account, so the fields
            // read next are null instead of throwing.
            var photoMast =  PhotoMastRepository.AsNoTracking().Where(i => i.PartyMastId == PartyMastId && i.R == 0).ToList().Any() ? PhotoMastRepository.AsNoTracking().Where(i => i.PartyMastId == PartyMastId && i.R == 0).FirstOrDefault() : new Database.Core.Domain.PhotoMast();
            var acMast =  AcMastRepository.AsNoTracking().Where(i => i.PartyMastId == PartyMastId && i.R == 0).ToList().Any() ? AcMastRepository.GetAsQuery(i => i.PartyMastId == PartyMastId && i.R == 0).FirstOrDefault() : new Database.Core.Domain.AcMast();
            // A photo link is produced only when stored ImageData exists. The party name is
            // URL-escaped, while the account id and number are inserted as they are.
            string image = photoMast.ImageData != null ?
    $"https://members.portal.example/app/ViewBusinessAssociatePhotos?name={Uri.EscapeDataString(PartyMast.Name)}&AssociateCode={acMast.AcMastId}&acc={acMast.Account}&asscode={acMast.AcMastId}" : "";
            // LoanId gets the Year and Month prefix only when both are non-empty; with the empty
            // values set above, it is the AcMastId argument unchanged.
            memIds.Add(new MemIdModel
            {
                Name = PartyMast.Name,
                MobileNo = MobileNo,
                LoanId = string.IsNullOrEmpty(Year) || string.IsNullOrEmpty(Month) ? AcMastId : Year + Month + AcMastId,
                Photo = image
            });
            return memIds;
        }
        /// <summary>
        /// Reads the first live PartyAll row for the mobile number, with its area, taluk, district
        /// and state names.
        /// </summary>
        public async Task<PartyAll> GetPartyInf(string MobileNo)
        {

            var Query = context.PartyAll.AsNoTracking().Where(i => i.MobileNo == MobileNo && i.R == 0).Select(PartyAll => new PartyAll
            {
                MobileNo = PartyAll.MobileNo,
                Email = PartyAll.Email,
                Add1 = PartyAll.Add1,
                Add2 = PartyAll.Add2,
                Talukname = PartyAll.Talukname,
                DistrictName = PartyAll.DistrictName,
                StateName = PartyAll.StateName,
                AadharIdNo = PartyAll.AadharIdNo,
                PartyMastId = PartyAll.PartyMastId,
                Name = PartyAll.Name,
                AreaName = PartyAll.AreaName,
                AreaCode = PartyAll.AreaCode,
                AreaId=PartyAll.AreaId,
            }).FirstOrDefault();
            return Query ?? new PartyAll { PartyMastId = string.Empty }; // nothing found: the card page reads PartyMastId before its own check

        }
        /// <summary>
        /// Creates and saves a photo row for an existing party when EntryEnum is New and returns
        /// it; any other entry type returns an unsaved empty PhotoMast. The transaction number and
        /// NumberGeneration are called before the entry type is checked.
        /// </summary>
        public Database.Core.Domain.PhotoMast PostPhotoMast(PartyMastModel partyMastModel, UserModel userModel)
        {
            DateTime serverDt = DateTime.UtcNow;

            GetAllMastById(partyMastModel.partyMast.KindId);
            string partyNomastID = "#PARTYMAST";
            // Location, section and prefixes come from partyMastModel.loginModel, which must
            // already be filled, for example by AddLoginModel, or this line throws.
            string locID = partyMastModel.loginModel.ActivePhId;
            string phId = partyMastModel.loginModel.ActivePhId;
            string secID = partyMastModel.loginModel.ActiveSecId;
            DateTime dt = serverDt;
            string districtId = "";
            string talukId = "";
            string districtCode = "";
            string talukCode = "";
            string locPfix = partyMastModel.loginModel.LocPfix;
            string secPfix = partyMastModel.loginModel.SecPfix;
            string parentIdPfix = "";
            string AddSq = "";
            EntryResponse result1 = new EntryResponse();
            Database.Core.Domain.PhotoMast photoMast = new Database.Core.Domain.PhotoMast();
            result1.IsValid = false;
            string transNumber = SPService.GetTransNo(DateTime.Today);
            var no = SPService.NumberGeneration(
                                        context,
                                        partyNomastID,
                                        locID,
                                        phId,
                                        secID,
                                        dt,
                                        districtId,
                                        talukId,
                                        districtCode,
                                        talukCode,
                                        locPfix,
                                        secPfix,
                                        parentIdPfix,
                                        AddSq);
            List<UserConfigSub> configSub = GetUserConfigSub();
            List<LocSec> locSecs = GetLocSec();
            string ActivePhId = "";
            string ActiveSecId = "";
            // partyMast only wraps photoMast, so every field set through partyMast.PhotoMast lands
            // on the object that is added and returned.
            Database.Core.Domain.PartyMast partyMast = new Database.Core.Domain.PartyMast { PhotoMast = photoMast };
            if (configSub.Count > 0)
            {
                var BankAc = configSub.Where(i => i.ConfigCode == "PGBA").SingleOrDefault().AnyValue;
                var BankAcNo = configSub.Where(i => i.ConfigCode == "ACN").SingleOrDefault().AnyValue;
                ActivePhId = configSub.Where(i => i.ConfigCode == "CNL").SingleOrDefault().AnyValue;
                ActiveSecId = configSub.Where(i => i.ConfigCode == "CNS").SingleOrDefault().AnyValue;
                var LocPfix = locSecs.Where(i => i.LocSecId == ActivePhId.ToString()).SingleOrDefault().BrPfix;
                var SecPfix = locSecs.Where(i => i.LocSecId == ActiveSecId.ToString()).SingleOrDefault().BrPfix;
                var SDID = locSecs.Where(i => i.LocSecId == ActivePhId.ToString()).SingleOrDefault().SDID;
            }


            if (partyMastModel.EntryEnum == EntryEnum.New)
            {
                if (partyMastModel.EntryEnum == EntryEnum.New)
                {
                    // nameof yields "PhotoMast", the same sequence name PostPartyMast uses for
                    // photo ids.
                    string photoMastId = SPService.GetNewPrimaryIdSmall(nameof(partyMastModel.partyMast.PhotoMast)) ?? "";
                    partyMast.PhotoMast.PhotoMastID = photoMastId;
                    // The image here comes from the flat partyMast.ImageData field, not from the
                    // nested PhotoMast that PostPartyMast reads.
                    partyMast.PhotoMast.ImageData = partyMastModel.partyMast.ImageData;
                    partyMast.PhotoMast.PartyMastId = partyMastModel.partyMast.PartyMastId;
                    partyMast.PhotoMast.LocID = partyMastModel.loginModel.ActivePhId;
                    partyMast.PhotoMast.EDt = DateTime.Now;
                    partyMast.PhotoMast.CDt = serverDt;
                    partyMast.PhotoMast.R = 0;
                    partyMast.PhotoMast.T = 0;
                    partyMast.PhotoMast.SlNo = 0;
                    partyMast.PhotoMast.mid = "#BPHOTOMAST#";
                    partyMast.PhotoMast.TNo = transNumber;
                    partyMast.PhotoMast.ImageCode = "P";
                    partyMast.PhotoMast.PartyNo = no.no;
                    partyMast.PhotoMast.Name = partyMastModel.partyMast.Name;
                    partyMast.PhotoMast.ExtType = ".jpg";
                    partyMast.PhotoMast.BlobCDt = null;
                    partyMast.PhotoMast.phid = partyMastModel.loginModel.ActivePhId;
                    partyMast.PhotoMast.UC = userModel.username == null ? nameof(KnownUser.SELF) : userModel.username;
                    partyMast.PhotoMast.UCID = userModel.Id == null ? nameof(KnownUser.SELF) : userModel.Id;
                    partyMast.PhotoMast.UID = userModel.Id == null ? nameof(KnownUser.SELF) : userModel.Id;
                    partyMast.PhotoMast.UN = userModel.username == null ? nameof(KnownUser.SELF) : userModel.username;
                    partyMast.PhotoMast.OID = userModel.Id == null ? nameof(KnownUser.SELF) : userModel.Id;
                    partyMast.PhotoMast.AP = userModel.username == null ? nameof(KnownUser.SELF) : userModel.username;
                    partyMast.PhotoMast.AID = userModel.Id == null ? nameof(KnownUser.SELF) : userModel.Id;
                    partyMast.PhotoMast.SecID = partyMastModel.loginModel.ActiveSecId;
                    // Only the photo row is added; Complete on the party unit of work is the save
                    // step.
                    PhotoMastRepository.Add(photoMast);
                    partyMastUnitOfWork.Complete();
                }
            }
            return photoMast;
        }
        /// <summary>
        /// Area list: live AllMast rows of type 2 under "#AREA". The result is an unexecuted query
        /// returned as IEnumerable.
        /// </summary>
        public async Task<IEnumerable<AllMast>> GetValayaList()
        {
            return await Task.FromResult(AllMastRepository.GetAsQuery(i => i.type == 2 && i.EntityId == "#AREA" && i.R == 0)
                 .Select(AllMast => new AllMast
                 {
                     Name = AllMast.Name,
                     AllMastId = AllMast.AllMastId,
                     Type = AllMast.type,
                     EntityId = AllMast.EntityId,
                     RefNo = AllMast.RefNo,
                 }).AsQueryable());
        }
        /// <summary>
        /// Returns the first setting matching the plan id and action code, or null, filtering on
        /// those two values only; the catch rethrows the exception unchanged.
        /// </summary>
        public async Task<MemShipAcNoSetting> GetMemShipAcNoSetting(
            string ITMastId,
            string Sdid,
            short ActionCode)
        {
            try
            {
                return MemShipAcNoSettingRepository.GetAsQuery(i => i.ITMastId == ITMastId && i.ActionCode == ActionCode)
                            .Select(Plan => new MemShipAcNoSetting
                            {
                                ITMastId = Plan.ITMastId,
                                Amount = Plan.Amount,
                                RegAmount = Plan.RegAmount,
                                DD = Plan.DD,
                                MM = Plan.MM,
                                YY = Plan.YY,
                                Remark = Plan.Remark,
                                NomastID = Plan.NomastID,
                                AcmastID = Plan.AcmastID,
                                RegAcmastID = Plan.RegAcmastID,
                                PlanPriority = Plan.PlanPriority,
                                ProcessFlow = Plan.ProcessFlow,
                                RejectAcmastID = Plan.RejectAcmastID,
                                PlanEndDD = Plan.PlanEndDD,
                                PlanEndMM = Plan.PlanEndMM,
                            }
                            )
                            .FirstOrDefault();
            }
            catch (Exception)
            {
                throw;
            }

        }
        /// <summary>
        /// Lists settings for the action code and sdid, joined to ITMast for the plan name;
        /// settings without an ITMast row drop out of the inner join.
        /// </summary>
        public async Task<List<MemShipAcNoSetting>> GetMemShipAcNoSettingList(string Sdid, short ActionCode)
        {
            // Yield makes the method return to its caller before the query starts; the rest runs
            // as a continuation.
            await Task.Yield();
            try
            {
                return await context.MemShipAcNoSetting.Join(context.ITMast, memShip => memShip.ITMastId, itmMast => itmMast.ITMastId, (memShip, itmMast) => new { memShip, itmMast }).Where(h => h.memShip.ActionCode == ActionCode && h.memShip.sdid == Sdid).Select(h => new MemShipAcNoSetting
                {
                    Amount = h.memShip.Amount,
                    RegAmount = h.memShip.RegAmount,
                    Remark = h.memShip.Remark,
                    ItmastName = h.itmMast.ItName,
                    AcmastID = h.memShip.AcmastID,
                    PlanPriority = h.memShip.PlanPriority
                }).ToListAsync();
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// DateTime is a value type, so the caller's value is not changed; only the returned copy
        /// is shifted.
        /// </summary>
        private static DateTime AddDays(DateTime date, int days)
        {
            date = date.AddDays(days);
            return date;
        }
        /// <summary>
        /// Runs the renewal-reminder pass for login-triggered mail alerts. Each matching SMSMast
        /// row that has a LastExDt and a whole-number Parameter mails every member whose membership
        /// ends in the window computed from those values. After mailing, it stamps the alert's
        /// LastExDt with the current UTC time.
        /// </summary>
        public async Task<List<SMSMast>> GetSMSMailNotificationAlert(string SDID)
        {
            await Task.Yield();
            var serverDt = DateTime.UtcNow;

            var alerts = new List<SMSMast>();
            // Alerts linked to SMSLoc SDID "A" are taken along with those for the given SDID. An
            // alert joined to several SMSLoc rows comes back once per row and is processed each
            // time.
            var data = await (from SMSMast in context.SMSMast
                              join SMSLoc in context.SMSLoc on SMSMast.SMSMastID equals SMSLoc.SMSMastId
                              where SMSMast.TriggerModeID == "LGN" && SMSMast.R == 0
                              && SMSMast.T == 0 && SMSMast.Type == 2 && SMSMast.IsIVR == 0
                              && SMSMast.ParentID == "#SMSML" && SMSMast.isSchedule == 0
                              && SMSMast.IsBusinessObj == 2 && (SMSLoc.SDID == "A" || SMSLoc.SDID == SDID)
                              select new SMSMast
                              {
                                  Message = SMSMast.Message,
                                  MethodName = SMSMast.MethodName,
                                  isSMS = SMSMast.isSMS,
                                  AppMessage = SMSMast.AppMessage,
                                  AlertMode = SMSMast.AlertMode,
                                  EventName = SMSMast.EventName,
                                  DueDt = SMSMast.DueDt,
                                  isSchedule = SMSMast.isSchedule,
                                  SdId = SMSMast.SdId,
                                  Subject = SMSMast.Subject,
                                  isNotifySend = SMSMast.isNotifySend,
                                  R = SMSMast.R,
                                  T = SMSMast.T,
                                  Signature = SMSMast.Signature,
                                  SMSMastID = SMSMast.SMSMastID,
                                  SecID = SMSMast.SecID,
                                  Parameter1 = SMSMast.Parameter1,
                                  Parameter2 = SMSMast.Parameter2,
                                  Parameter3 = SMSMast.Parameter3,
                                  Parameter = SMSMast.Parameter,
                                  LastExDt = SMSMast.LastExDt,
                              }).ToListAsync();
            foreach (var SMSAlert in data)
            {

                DateTime? lastExDt = SMSAlert.LastExDt;
                string parameter = SMSAlert.Parameter;
                string msg = SMSAlert.Message;
                // Example: with LastExDt on day 100, Parameter "7" and a run on day 120, the
                // window is day 107 to day 127. Stamping LastExDt to day 120 then moves the next
                // window's start to day 127. A null LastExDt or a non-numeric Parameter skips the
                // alert and leaves it unstamped.
                if (lastExDt.HasValue && !string.IsNullOrEmpty(parameter) && int.TryParse(parameter, out int days))
                {
                    DateTime FromDt = AddDays(lastExDt.Value, days);
                    DateTime ToDt = AddDays(serverDt, days);

                    // Sends run one after another and synchronously. If one throws, the loop and
                    // the stamping are skipped, so the same window is tried again on the next run.
                    foreach (var member in (await GetMemExpiryList(FromDt, ToDt, msg)).ToList())
                        SendMailToRenew(msg, member.Email);
                    UpdateLastExDate(SMSAlert.SMSMastID);
                }
            }
            return alerts;
        }
        /// <summary>
        /// Stamps LastExDt with UTC now and saves. It returns false only when the lookup, update or
        /// save throws, and true even when no alert has the id.
        /// </summary>
        private bool UpdateLastExDate(string SMSMastId)
        {
            try
            {
                Database.Core.Domain.SMSMast rec = SMSMastRepository.FirstOrDefault(i => i.SMSMastID == SMSMastId);
                if (rec != null)
                {
                    rec.LastExDt = DateTime.UtcNow;
                    SMSMastRepository.Update(rec);
                    partyMastUnitOfWork.Complete();
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        public AllMast GetAllMastById(string kindId)
        {
            // KindEnum.L maps to entity "#7" and KindEnum.C to "#1"; any other kindId gives null,
            // and EF then compares EntityId IS NULL.
            string entityId = (kindId == nameof(KindEnum.L) ? "#7" : null) ?? (kindId == nameof(KindEnum.C) ? "#1" : null);
            bool isCorporate = kindId == nameof(KindEnum.L);
            return AllMastRepository.GetAsQuery(i => i.EntityId == entityId && i.type == 2)
            .Select(AllMast => new AllMast
            {
                AllMastId = AllMast.AllMastId,
                NoMastId = AllMast.NoMastId
            }).FirstOrDefault();
        }
        /// <summary>
        /// Configuration rows under master "#CMS1154" for the current tenant's sdid; callers pick
        /// PGBA, ACN, CNL and CNS from this list.
        /// </summary>
        public List<UserConfigSub> GetUserConfigSub()
        {
            return UserConfigSubRepository.GetAsQuery(i => i.ConfigMastId == "#CMS1154" && i.SDID == TenantGetter.sdid)
            .Select(UserConfigSub => new UserConfigSub
            {
                ConfigMastId = UserConfigSub.ConfigMastId,
                ConfigCode = UserConfigSub.ConfigCode,
                AnyValue = UserConfigSub.AnyValue
            }).ToList();
        }
        /// <summary>
        /// The account with this id among those with R and T 0, reduced to its act, parent and
        /// super ids; null when none matches.
        /// </summary>
        public AcMast GetAcmastDet(string AcmastId)
        {
            return AcMastRepository.GetAsQuery(i => i.R == 0 && i.T == 0).Where(AcMast => AcMast.AcMastId == AcmastId)
            .Select(AcMast => new AcMast
            {
                AcActId = AcMast.AcActId,
                AcParentId = AcMast.AcParentId,
                AcSuperId = AcMast.AcSuperId
            }).FirstOrDefault();
        }
        /// <summary>
        /// Single throws unless exactly one live party has this id. The party comes back with
        /// PartyExtra and PhotoMast included.
        /// </summary>
        public async Task<PartyMastModel> GetPartyMastByPartymastId(string PartyMastId)
        {

            var model = new PartyMastModel();
            Database.Core.Domain.PartyMast partyMast = new Database.Core.Domain.PartyMast();
            partyMast = partyMastUnitOfWork.partyMast.GetAsQuery(i => i.PartyMastId == PartyMastId && i.R == 0).Include(i => i.PartyExtra).Include(i => i.PhotoMast).Single();

            model.partyMast = Mapper.Map<PartyMast>(partyMast);
            return model;

        }
        /// <summary>
        /// Runs PostPartyMast and returns only its EntryResponse, with Id set to the party id
        /// carried in the result model.
        /// </summary>
        public async Task<EntryResponse> PostPartyMastByUser(PartyMastModel model, UserModel userModel)
        {
            var result = await PostPartyMast(model, userModel);
            if (result == null)
                return new EntryResponse { IsValid = false };
            result.EntryResponse.Id = result.partyMast?.PartyMastId;
            return result.EntryResponse;
        }
        /// <summary>
        /// Fills the caller's LoginModel in place. Here ?. leaves a field null when a code or
        /// LocSec row is missing, whereas PostPartyMast throws in that case, but duplicate codes
        /// still make SingleOrDefault throw. IsValid reports whether a CNL location id was found,
        /// and Id carries it.
        /// </summary>
        public async Task<EntryResponse> AddLoginModel(LoginModel model)
        {
            List<UserConfigSub> configSub = GetUserConfigSub();
            List<LocSec> locSecs = GetLocSec();
            model.BankAc = configSub.Where(i => i.ConfigCode == "PGBA").SingleOrDefault()?.AnyValue;
            model.BankAcNo = configSub.Where(i => i.ConfigCode == "ACN").SingleOrDefault()?.AnyValue;
            model.ActivePhId = configSub.Where(i => i.ConfigCode == "CNL").SingleOrDefault()?.AnyValue;
            model.ActiveSecId = configSub.Where(i => i.ConfigCode == "CNS").SingleOrDefault()?.AnyValue;
            model.LocPfix = locSecs.Where(i => i.LocSecId == model.ActivePhId).SingleOrDefault()?.BrPfix;
            model.SecPfix = locSecs.Where(i => i.LocSecId == model.ActiveSecId).SingleOrDefault()?.BrPfix;
            return await Task.FromResult(new EntryResponse { IsValid = model.ActivePhId != null, Id = model.ActivePhId });
        }

    }
}
