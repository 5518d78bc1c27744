/*
 * Serves membership accounts and the lookup data that membership screens need, working through one
 * injected AcsampleDbContext. Lookup methods filter code tables and the geography tables (country,
 * state, district, taluk, village, post office) and project them into view models. DownloadId
 * rebuilds AcMast view models from BillAdd rows found by mobile number and AdharNo, calling
 * SPService for party and membership details. PostAcMast creates an account with a generated
 * number inside a database transaction, or edits and closes existing accounts of a party;
 * UpdatePending re-points a party's latest account to a new plan. The tenant's sdid comes from
 * TenantGetter and is used both to stamp new rows and to pick configuration rows.
 */
using AutoMapper;
using Base.ViewModel;
using Base.ViewModel.Entry;
using Database.Core.Domain;
using Database.Data;
using Database.Data.DbTenant;
using Database.ViewModel.Utils;
using Membership.Service.Services.SPService;
using Membership.Service.UnitOfWork;
using Membership.ViewModel;
using Membership.ViewModel.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using AcMast = Membership.ViewModel.Models.AcMast;
using AllMast = Membership.ViewModel.Models.AllMast;
using Country = Membership.ViewModel.Models.Country;
using District = Membership.ViewModel.Models.District;
using LocSec = Membership.ViewModel.Models.LocSec;
using MemberShipView = Membership.ViewModel.Models.MemberShipView;
using MemShipAcNoSetting = Membership.ViewModel.Models.MemShipAcNoSetting;
using PinMast = Membership.ViewModel.Models.PinMast;
using PLCodeMast = Membership.ViewModel.Models.PLCodeMast;
using State = Membership.ViewModel.Models.State;
using Taluk = Membership.ViewModel.Models.Taluk;
using UserConfigSub = Membership.ViewModel.Models.UserConfigSub;
using Village = Membership.ViewModel.Models.Village;
using PartyMast = Database.Core.Domain.PartyMast;
using PartyExtra = Database.Core.Domain.PartyExtra;
using PhotoMast = Database.Core.Domain.PhotoMast;
using BillMast = Database.Core.Domain.BillMast;
using ItRef_F = Database.Core.Domain.ItRef_F;
using BillPayMode = Database.Core.Domain.BillPayMode;
using BillAdd = Database.Core.Domain.BillAdd;

namespace Membership.Service.AcMastServices
{
    public partial class AcMastService:IAcMastService
    {
        /// <summary>
        /// Unit of work whose acMast set and Complete() are used for every account insert and
        /// update in this class; the repositories below are used only for reads.
        /// </summary>
        private readonly IAcMastUnitOfWork acMastUnitOfWork;
        private readonly ISPService SPService;
        /// <summary>
        /// AutoMapper instance; PostAcMast uses it to turn the incoming AcMast view model into the
        /// domain entity before any field is overwritten.
        /// </summary>
        private readonly IMapper Mapper;
        /// <summary>
        /// The shared context: every repository is built over it, and PostAcMast opens its
        /// transaction and execution strategy on it.
        /// </summary>
        private readonly AcsampleDbContext context;
        private readonly IRepository<PartyMast> IPartyMastRepository;
        /// <summary>
        /// IPlCodeMastRepository and PLCodeMastRepository are two repositories over the same entity
        /// and context; GetPaymentMode reads through the first, the gender and relation lists
        /// through the second.
        /// </summary>
        private readonly IRepository<Database.Core.Domain.PLCodeMast> IPlCodeMastRepository;
        private readonly IRepository<BillMast> BillMastRepository;
        private readonly IRepository<PartyExtra> partyExtraRepository;
        private readonly IRepository<ItRef_F> ItRef_FRepository;
        private readonly IRepository<PhotoMast> PhotoMastRepository;
        private readonly IRepository<BillPayMode> BillPayModeRepository;
        private readonly IRepository<Database.Core.Domain.AcMast> AcMastRepository;
        private readonly IRepository<ItMast> ItMastRepository;
        private readonly IRepository<Database.Core.Domain.Village> VillageRepository;
        private readonly IRepository<Database.Core.Domain.State> StateRepository;
        private readonly IRepository<Database.Core.Domain.District> DistrictRepository;
        private readonly IRepository<Database.Core.Domain.Taluk> TalukRepository;
        private readonly IRepository<Database.Core.Domain.PinMast> PinMastRepository;
        private readonly IRepository<Database.Core.Domain.MemberShipView> MemberShipViewRepository;
        private readonly IRepository<Database.Core.Domain.AllMast> AllMastRepository;
        private readonly IRepository<Database.Core.Domain.Country> CountryRepository;
        private readonly IRepository<Database.Core.Domain.PLCodeMast> PLCodeMastRepository;
        private readonly IRepository<Database.Core.Domain.MemShipAcNoSetting> MemShipAcNoSettingRepository;
        private readonly IRepository<Database.Core.Domain.UserConfigSub> UserConfigSubRepository;
        private readonly IRepository<Database.Core.Domain.LocSec> LocSecRepository;
        private readonly IRepository<BillAdd> IBillAddRepository;

        /// <summary>
        /// Supplies the tenant's sdid, which filters the configuration rows in GetUserConfigSub and
        /// stamps SDID on the view models built by DownloadId.
        /// </summary>
        private readonly ITenantGetter TenantGetter;
        
        /// <summary>
        /// Only the unit of work, SPService, mapper, context and tenant getter are injected; each
        /// repository is created here over the injected context, so all of them share its change
        /// tracker.
        /// </summary>
        public AcMastService(IAcMastUnitOfWork acMastUnitOfWork, ISPService sPService, IMapper mapper, AcsampleDbContext context, ITenantGetter tenantGetter)
        {
            this.acMastUnitOfWork = acMastUnitOfWork;
            SPService = sPService;
            Mapper = mapper;
            this.context = context;
            IPlCodeMastRepository = new Repository<Database.Core.Domain.PLCodeMast>(context);
            BillMastRepository = new Repository<BillMast>(context);
            partyExtraRepository = new Repository<PartyExtra>(context);
            ItRef_FRepository = new Repository<ItRef_F>(context);
            PhotoMastRepository = new Repository<PhotoMast>(context);
            BillPayModeRepository = new Repository<BillPayMode>(context);
            AcMastRepository = new Repository<Database.Core.Domain.AcMast>(context);
            ItMastRepository = new Repository<ItMast>(context);
            VillageRepository = new Repository<Database.Core.Domain.Village>(context);
            StateRepository = new Repository<Database.Core.Domain.State>(context);
            DistrictRepository = new Repository<Database.Core.Domain.District>(context);
            TalukRepository = new Repository<Database.Core.Domain.Taluk>(context);
            PinMastRepository = new Repository<Database.Core.Domain.PinMast>(context);
            MemberShipViewRepository = new Repository<Database.Core.Domain.MemberShipView>(context);
            AllMastRepository = new Repository<Database.Core.Domain.AllMast>(context);
            CountryRepository = new Repository<Database.Core.Domain.Country>(context);
            PLCodeMastRepository = new Repository<Database.Core.Domain.PLCodeMast>(context);
            MemShipAcNoSettingRepository = new Repository<Database.Core.Domain.MemShipAcNoSetting>(context);
            UserConfigSubRepository = new Repository<Database.Core.Domain.UserConfigSub>(context);
            LocSecRepository = new Repository<Database.Core.Domain.LocSec>(context);
            IPartyMastRepository = new Repository<PartyMast>(context);
            IBillAddRepository = new Repository<BillAdd>(context);
            TenantGetter = tenantGetter;
        }

        /// <summary>
        /// Lists ITMast rows passing the Type, isCons and R filters, sorted by name; the query is
        /// returned unexecuted and runs when the caller enumerates it.
        /// </summary>
        public async Task<IEnumerable<ITMast>> GetMemTypes()
        {

            // The OrderBy uses the projected ITName, which is filled from ItName, so sorting
            // follows the stored item name.
            return ItMastRepository.GetAsQuery(i => i.Type == 2 && i.isCons == 3 && i.R == 0).Select(Itmast => new ITMast
            {
                ITMastId = Itmast.ITMastId,
                Type = Itmast.Type,
                ITName = Itmast.ItName,
                SaleRate = Itmast.SaleRate,
                isCons = Itmast.isCons,
                SDID = Itmast.SDID,
            }).OrderBy(i => i.ITName).AsQueryable();
        }

        /// <summary>
        /// Lists payment modes: "#BPM" code rows of type 2 whose StrCode is "C" or "L".
        /// </summary>
        public async Task<IEnumerable<PLCodeMast>> GetPaymentMode()
        {
            // AsEnumerable().AsQueryable() leaves the query deferred; it runs against the database
            // on first enumeration by the caller.
            return IPlCodeMastRepository.GetAsQuery(i => i.PLEntityId == "#BPM" && i.type == 2 && (i.StrCode == "C" || i.StrCode == "L")).Select(PLCodeMast => new PLCodeMast
            {
                PLCodeMastId = PLCodeMast.PLCodeMastId,
                PLCodeName = PLCodeMast.PLCodeName,
                StrCode = PLCodeMast.StrCode
            }).AsEnumerable().AsQueryable();
        }

        /// <summary>
        /// Returns the first account built by DownloadId, or null when no BillAdd row matches both
        /// numbers.
        /// </summary>
        public async Task<AcMast> DownloadMemIdById(string MobileNo, string AdharNo)
        {
            var res = await DownloadId(MobileNo, AdharNo);
            // DownloadId orders rows by AcOpenDt descending, so this is the account with the
            // latest opening date among the matches.
            return res.FirstOrDefault();
        }

        /// <summary>
        /// Builds one AcMast view model for each BillAdd row matching both the mobile number and
        /// AdharNo, newest account first.
        /// </summary>
        public async Task<List<AcMast>> DownloadId(string MobileNo, string AdharNo)
        {
            // The left join keeps BillAdd rows that have no AcMast, leaving the account columns
            // null. Single quotes are doubled so each value stays inside its SQL literal; a null
            // argument turns into an empty literal (MobileNo1 = ''), so only rows with an empty
            // stored value match.
            var query = SPService.Executereader("select 0 As PayModeId, \"AcMast\".\"Pfix\" ,\"BillAdd\".*,\"AcMast\".name As \"Name\",\"AcMast\".\"PinCode\",\"AcMast\".\"PlanId\" As DuePlAc,\"AcMast\".\"Accountk\", \"AcMast\".\"AcOpenDt\" from \"BillAdd\" Left join \"AcMast\" on \"AcMast\".\"BillAddid\" = \"BillAdd\".\"BillAddId\" where \"BillAdd\".\"MobileNo1\" ='" + MobileNo?.Replace("'", "''") + "' and \"BillAdd\".\"AdharNo\" ='" + AdharNo?.Replace("'", "''") + "' Order by \"AcMast\".\"AcOpenDt\" DESC");

            DataReader reader = null;

            try
            {
                // Takes the result set named "ListValues" from the object SPService returned.
                reader = query.Read<DataReader>("ListValues");

                List<AcMast> accounts = new List<AcMast>();
                // Every branch of the loop body adds one entry, so the list holds exactly one
                // AcMast per row read.
                while (reader.Read())
                {
                    // BillMastId picks which of the three building branches is used below; a null
                    // or empty value goes to the last branch.
                    var BillMastId = string.Empty;
                    if (!string.IsNullOrEmpty(reader.GetValue<string>("BillMastId")))
                        BillMastId = reader.GetValue<string>("BillMastId");

                    // Empty and null prefixes both become string.Empty, so Pfix on the result is
                    // never null.
                    var PPfix = string.Empty;
                    if (!string.IsNullOrEmpty(reader.GetValue<string>("Pfix")))
                        PPfix = reader.GetValue<string>("Pfix");

                    // Whether the string is read day-first or month-first, "01/01/" plus the year
                    // gives 1 January of the current UTC year.
                    DateTime janStDt = Convert.ToDateTime("01/01/" + DateTime.UtcNow.Year);
                    PartyMast partyMast = new PartyMast();
                    // Fetches the party record from the row's name, FLNo, RLNo, email, address,
                    // both mobile numbers and AdharNo; its PartyMastId and PartyCode are copied
                    // into the result.
                    partyMast = SPService.GetPartyMastDet(reader.GetValue<string>("Name"), reader.GetValue<string>("FLNo"), reader.GetValue<string>("RLNo"), reader.GetValue<string>("Email"), reader.GetValue<string>("Add1"), reader.GetValue<string>("MobileNo1"), reader.GetValue<string>("MobileNo2"), reader.GetValue<string>("AdharNo"), janStDt, 1);

                    // An empty or null second address line is stored as a single space.
                    var address2 = string.IsNullOrEmpty(reader.GetValue<string>("ADD2")) ? " " : reader.GetValue<string>("ADD2");

                    // Without an AcMastId the empty view model stays in place, so TradeCode is
                    // null and NomastId below becomes "".
                    Membership.ViewModel.Models.MemberShipView MemberShipView = new Membership.ViewModel.Models.MemberShipView();
                    if (!string.IsNullOrEmpty(reader.GetValue<string>("AcMastId")))
                        MemberShipView = SPService.GetMemshipView(reader.GetValue<string>("AcMastId"));

                    if (!string.IsNullOrEmpty(BillMastId))
                    {
                        // This branch runs when FLNo and RLNo differ or RLNo is null; the else
                        // branch only gets rows where both are equal and non-null, and only that
                        // branch fills the personal fields from PartyExtra.
                        if (reader.GetValue<string>("FLNo") != reader.GetValue<string>("RLNo") || reader.GetValue<string>("RLNo") == null)
                        {
                            // PanperM decides below which of FLNo and RLNo becomes PanNo and which
                            // becomes TaxNo.
                            string PanperM = string.Empty;
                            if (!string.IsNullOrEmpty(reader.GetValue<string>("PanperM")))
                                PanperM = reader.GetValue<string>("PanperM");

                            // PartyCode falls back to one more than the highest PartyCode in
                            // PhotoMast, e.g. a maximum of 120 gives 121. DesignationId holds the
                            // ItName of the ITMast whose id equals DuePlAc (the account's PlanId),
                            // or null if none matches. AcParentId repeats the row's AcMastId.
                            AcMast acMast = new AcMast()
                            {
                                Name = reader.GetValue<string>("Name"),
                                MobileNo = reader.GetValue<string>("MOBILENO1"),
                                MobileNo2 = reader.GetValue<string>("MOBILENO2"),
                                Add1 = reader.GetValue<string>("ADD1"),
                                Add2 = address2,
                                ADDR1 = reader.GetValue<string>("ADDR1"),
                                ADDR2 = reader.GetValue<string>("ADDR2"),
                                ADDR3 = reader.GetValue<string>("ADDR3"),
                                ADDR4 = reader.GetValue<string>("ADDR4"),
                                ADDR5 = reader.GetValue<string>("ADDR5"),
                                Pname = reader.GetValue<string>("DOF"),
                                Prelation = reader.GetValue<string>("FLPREFIX"),
                                Email = reader.GetValue<string>("EMAIL"),
                                AcMastId = reader.GetValue<string>("AcMastId"),
                                AddressType = reader.GetValue<short>("AddressType"),
                                PinCode = reader.GetValue<string>("PinCode"),
                                PartyMastId = partyMast.PartyMastId,
                                PartyCode = partyMast.PartyCode ?? PhotoMastRepository.Max(i => i.PartyCode) + 1,
                                BillToBill = 0,
                                PhotoFix = 0,
                                ChkExists = 0,
                                Grade = " ",
                                AcOpenDt = reader.GetValue<DateTime>("AcOpenDt"),
                                InsertINT = 1,
                                ParentCloseINT = 0,
                                Account = reader.GetValue<string>("Accountk"),
                                Pfix = PPfix,
                                DesignationId = ItMastRepository.GetAsQuery(i => i.ITMastId == reader.GetValue<string>("DuePlAc")).Select(ItMast => ItMast.ItName).SingleOrDefault(),
                                NomastId = string.IsNullOrEmpty(MemberShipView.TradeCode) ? "" : MemberShipView.TradeCode,
                                Sfix = "",
                                Accountk = "",
                                AcParentId = reader.GetValue<string>("AcMastId"),
                                Name1 = reader.GetValue<string>("Name"),
                                BtoBType = 0,
                                TransApply = 2,
                                SMSApply = 1,
                                WatsAppApply = 1,
                                SelfHead = 0,
                                Mid = "#AcMast#",
                                Type = 3,
                                BalSheet = 1,
                                SDID = TenantGetter.sdid,
                                SplitFlag = 0,
                                AdharNo = reader.GetValue<string>("AdharNo"),
                                DoorNo = reader.GetValue<string>("DoorNo")

                            };

                            // With PanperM "P", FLNo goes to PanNo and RLNo to TaxNo; any other
                            // value, including empty, swaps them. E.g. FLNo "A1", RLNo "B2",
                            // PanperM "" gives PanNo "B2" and TaxNo "A1".
                            if (PanperM == "P")
                            {
                                acMast.PanNo = reader.GetValue<string>("FLNo");
                                acMast.TaxNo = reader.GetValue<string>("RLNo");
                            }
                            else
                            {
                                acMast.PanNo = reader.GetValue<string>("RLNo");
                                acMast.TaxNo = reader.GetValue<string>("FLNo");

                            }

                            accounts.Add(acMast);
                        }
                        else
                        {
                            // Reached only when FLNo equals a non-null RLNo; the party's extra
                            // details are looked up by the key SPService builds from these
                            // numbers.
                            PartyExtra partyExtra = new PartyExtra();

                            // When RLNo is empty (so FLNo is empty too) the key is built from FLNo
                            // and a single space instead of the two numbers; SingleOrDefault
                            // throws if more than one PartyExtra row matches.
                            if (string.IsNullOrEmpty(reader.GetValue<string>("RLNo")))
                                partyExtra = partyExtraRepository.GetAsQuery(i => i.PartyMastId == SPService.ConCatIntString(reader.GetValue<string>("FLNo"), " ")).SingleOrDefault();
                            else
                                partyExtra = partyExtraRepository.GetAsQuery(i => i.PartyMastId == SPService.ConCatIntString(reader.GetValue<string>("FLNo"), reader.GetValue<string>("RLNo"))).SingleOrDefault();

                            // Same PanperM rule as the first branch.
                            string PanperM = string.Empty;

                            if (!string.IsNullOrEmpty(reader.GetValue<string>("PanperM")))
                                PanperM = reader.GetValue<string>("PanperM");

                            // Apart from the first branch's fields, this one fills DobP with
                            // today's date and the personal fields from PartyExtra. With no
                            // PartyExtra row, Sex is 1, IDMark is a space and Age, Nationality,
                            // Sname and BloodGr are 0; a row whose Sex is null also gives 1.
                            AcMast acMast = new AcMast()
                            {
                                Name = reader.GetValue<string>("Name"),
                                MobileNo = reader.GetValue<string>("MOBILENO1"),
                                MobileNo2 = reader.GetValue<string>("MOBILENO2"),
                                Add1 = reader.GetValue<string>("ADD1"),
                                Add2 = address2,
                                ADDR1 = reader.GetValue<string>("ADDR1"),
                                ADDR2 = reader.GetValue<string>("ADDR2"),
                                ADDR3 = reader.GetValue<string>("ADDR3"),
                                ADDR4 = reader.GetValue<string>("ADDR4"),
                                ADDR5 = reader.GetValue<string>("ADDR5"),
                                Pname = reader.GetValue<string>("DOF"),
                                Prelation = reader.GetValue<string>("FLPREFIX"),
                                Email = reader.GetValue<string>("EMAIL"),
                                AcMastId = reader.GetValue<string>("AcMastId"),
                                AddressType = reader.GetValue<short>("AddressType"),
                                PinCode = reader.GetValue<string>("PinCode"),
                                PartyMastId = partyMast.PartyMastId,
                                PartyCode = partyMast.PartyCode ?? PhotoMastRepository.Max(i => i.PartyCode) + 1,
                                BillToBill = 0,
                                PhotoFix = 0,
                                ChkExists = 0,
                                Grade = " ",
                                AcOpenDt = reader.GetValue<DateTime>("AcOpenDt"),
                                InsertINT = 1,
                                ParentCloseINT = 0,
                                Account = reader.GetValue<string>("Accountk"),
                                Pfix = PPfix,
                                DesignationId = ItMastRepository.GetAsQuery(i => i.ITMastId == reader.GetValue<string>("DuePlAc")).Select(ItMast => ItMast.ItName).SingleOrDefault(),
                                NomastId = string.IsNullOrEmpty(MemberShipView.TradeCode) ? "" : MemberShipView.TradeCode,
                                Sfix = "",
                                Accountk = "",
                                AcParentId = reader.GetValue<string>("AcMastId"),
                                Name1 = reader.GetValue<string>("Name"),
                                DobP = DateTime.Now.Date,
                                Sex = (partyExtra == null || partyExtra.Sex == null) ? 1 : partyExtra.Sex,
                                Age = partyExtra == null ? 0 : partyExtra.Age,
                                IDMark = (partyExtra == null || string.IsNullOrEmpty(partyExtra.IdMark)) ? " " : partyExtra.IdMark,
                                Nationality = partyExtra == null ? 0 : partyExtra.Nationality,
                                Sname = partyExtra == null ? 0 : partyExtra.Sname,
                                BloodGr = partyExtra == null ? 0 : partyExtra.BloodGr,
                                BtoBType = 0,
                                TransApply = 2,
                                SMSApply = 1,
                                WatsAppApply = 1,
                                SelfHead = 0,
                                Mid = "#AcMast#",
                                Type = 3,
                                BalSheet = 1,
                                SDID = TenantGetter.sdid,
                                SplitFlag = 0,
                                AdharNo = reader.GetValue<string>("AdharNo"),
                                DoorNo = reader.GetValue<string>("DoorNo")

                            };

                            // FLNo goes to PanNo only when PanperM is "P"; otherwise RLNo does.
                            if (PanperM == "P")
                            {
                                acMast.PanNo = reader.GetValue<string>("FLNo");
                                acMast.TaxNo = reader.GetValue<string>("RLNo");
                            }
                            else
                            {
                                acMast.PanNo = reader.GetValue<string>("RLNo");
                                acMast.TaxNo = reader.GetValue<string>("FLNo");
                            }

                            accounts.Add(acMast);
                        }
                    }
                    else
                    {
                        // Rows without a BillMastId are built from BillAdd and the joined account
                        // alone, with no PartyExtra lookup.
                        string PanperM = string.Empty;
                        if (!string.IsNullOrEmpty(reader.GetValue<string>("PanperM")))
                            PanperM = reader.GetValue<string>("PanperM");

                        // Same field set as the first branch, so the personal details such as Sex
                        // and Age stay at their defaults.
                        AcMast acMast = new AcMast()
                        {
                            Name = reader.GetValue<string>("Name"),
                            MobileNo = reader.GetValue<string>("MOBILENO1"),
                            MobileNo2 = reader.GetValue<string>("MOBILENO2"),
                            Add1 = reader.GetValue<string>("ADD1"),
                            Add2 = address2,
                            ADDR1 = reader.GetValue<string>("ADDR1"),
                            ADDR2 = reader.GetValue<string>("ADDR2"),
                            ADDR3 = reader.GetValue<string>("ADDR3"),
                            ADDR4 = reader.GetValue<string>("ADDR4"),
                            ADDR5 = reader.GetValue<string>("ADDR5"),
                            Pname = reader.GetValue<string>("DOF"),
                            Prelation = reader.GetValue<string>("FLPREFIX"),
                            Email = reader.GetValue<string>("EMAIL"),
                            AcMastId = reader.GetValue<string>("AcMastId"),
                            AddressType = reader.GetValue<short>("AddressType"),
                            DoorNo = reader.GetValue<string>("DoorNo"),
                            PinCode = reader.GetValue<string>("PinCode"),
                            PartyMastId = partyMast.PartyMastId,
                            PartyCode = partyMast.PartyCode ?? PhotoMastRepository.Max(i => i.PartyCode) + 1,
                            BillToBill = 0,
                            PhotoFix = 0,
                            ChkExists = 0,
                            Grade = " ",
                            AcOpenDt = reader.GetValue<DateTime>("AcOpenDt"),
                            InsertINT = 1,
                            ParentCloseINT = 0,
                            Account = reader.GetValue<string>("Accountk"),
                            Pfix = PPfix,
                            DesignationId = ItMastRepository.GetAsQuery(i => i.ITMastId == reader.GetValue<string>("DuePlAc")).Select(ItMast => ItMast.ItName).SingleOrDefault(),
                            NomastId = string.IsNullOrEmpty(MemberShipView.TradeCode) ? "" : MemberShipView.TradeCode,
                            Sfix = "",
                            Accountk = "",
                            AcParentId = reader.GetValue<string>("AcMastId"),
                            Name1 = reader.GetValue<string>("Name"),
                            BtoBType = 0,
                            TransApply = 2,
                            SMSApply = 1,
                            WatsAppApply = 1,
                            SelfHead = 0,
                            Mid = "#AcMast#",
                            Type = 3,
                            BalSheet = 1,
                            SDID = TenantGetter.sdid,
                            SplitFlag = 0,
                            AdharNo = reader.GetValue<string>("AdharNo"),


                        };

                        // Same PanNo/TaxNo swap driven by PanperM as in the other branches.
                        if (PanperM == "P")
                        {
                            acMast.PanNo = reader.GetValue<string>("FLNo");
                            acMast.TaxNo = reader.GetValue<string>("RLNo");
                        }
                        else
                        {
                            acMast.PanNo = reader.GetValue<string>("RLNo");
                            acMast.TaxNo = reader.GetValue<string>("FLNo");
                        }

                        accounts.Add(acMast);
                    }
                }

                // An empty list comes back when no BillAdd row matches.
                return accounts;

            }
            catch (Exception e)
            {
                // Rethrows the original exception with its stack, so errors from the reader or
                // SPService reach the caller.
                throw;
            }

            return null;
        }

        /// <summary>
        /// Lists "#SEX" code rows of type 2 as id, name and StrCode; the query runs when the caller
        /// enumerates it.
        /// </summary>
        public async Task<IEnumerable<PLCodeMast>> GetGenderList()
        {
            return PLCodeMastRepository.GetAsQuery(i => i.PLEntityId == "#SEX" && i.type == 2).Select(PLCodeMast => new PLCodeMast
            {
                PLCodeMastId = PLCodeMast.PLCodeMastId,
                PLCodeName = PLCodeMast.PLCodeName,
                StrCode = PLCodeMast.StrCode
            }).AsEnumerable().AsQueryable();
        }
        /// <summary>
        /// Lists AllMast rows of entity "#OC" and type 2 as id and name, unsorted.
        /// </summary>
        public async Task<IEnumerable<AllMast>> GetOccupationList()
        {
            return AllMastRepository.GetAsQuery(i => i.EntityId=="#OC" && i.type==2).Select(AllMast => new AllMast
            {
                AllMastId = AllMast.AllMastId,
                Name = AllMast.Name
            }).AsEnumerable().AsQueryable();
        }

        /// <summary>
        /// Hands the mobile number, AdharNo and payment id to DownloadEndUserId and returns its
        /// result as it is.
        /// </summary>
        public async Task<AcMast> DownloadEndUserMemIdById(string MobileNo, string AdharNo,string PaymentId)
        {
            return await DownloadEndUserId(MobileNo, AdharNo,PaymentId);

        }

        /// <summary>
        /// Despite returning a list, this filters on a single villageId with R equal to 0, so it
        /// holds that village with its taluk, district, state and country names and ids, or
        /// nothing.
        /// </summary>
        public async Task<List<Village>> GetVillageListAll(string VillageId)
        {
            return VillageRepository.AsNoTracking().Where(i => i.villageId == VillageId && i.R==0).Select(Village => new Village
            {

                VillageId = Village.villageId,
                PlaceName = Village.PlaceName,
                DistrictName = Village.DistrictName,
                StateName = Village.StateName,
                Talukname = Village.Talukname,
                DistrictId = Village.DistrictId,
                StateId = Village.StateId,
                talukid = Village.talukid,
                CountryId = Village.countryid,
                CountryName = Village.CountryName,
            }).ToList();
        }
        /// <summary>
        /// Villages of one taluk with R equal to 0, sorted by place name; only id, name and taluk
        /// id are filled.
        /// </summary>
        public async Task<List<Village>> GetVillageList(string TalukId)
        {
            return VillageRepository.AsNoTracking().Where(a => a.talukid == TalukId && a.R==0).Select(Village => new Village
            {
                VillageId = Village.villageId,
                PlaceName = Village.PlaceName,
                talukid = Village.talukid,

            }).OrderBy(i => i.PlaceName).ToList();
        }

        /// <summary>
        /// Relation codes ("#prelation", type 2, R 0) sorted by name; the query stays deferred
        /// until enumerated.
        /// </summary>
        public async Task<IEnumerable<PLCodeMast>> GetPrelationList()
        {
            return PLCodeMastRepository.GetAsQuery(i => i.PLEntityId == "#prelation" && i.type == 2 && i.R==0).Select(PLCodeMast => new PLCodeMast
            {
                PLCodeMastId = PLCodeMast.PLCodeMastId,
                PLCodeName = PLCodeMast.PLCodeName,
                StrCode = PLCodeMast.StrCode

            }).OrderBy(i=> i.PLCodeName).AsQueryable();
        }

        /// <summary>
        /// Every country row, unfiltered, sorted by name, with only id and name filled.
        /// </summary>
        public async Task<List<Country>> GetCountryList()
        {
            return CountryRepository.AsNoTracking().Select(Country => new Country
            {

                CountryId = Country.countryid,
                PlaceName = Country.PlaceName,
            }).OrderBy(i => i.PlaceName).ToList();
        }

        /// <summary>
        /// States whose parent is the given country and whose R is 0, sorted by name.
        /// </summary>
        public async Task<List<State>> GetStateList(string CountryId)
        {
            return StateRepository.AsNoTracking().Where(a => a.PlaceParentId == CountryId && a.R==0 ).Select(State => new State
            {
                StateId = State.StateId,
                PlaceName = State.PlaceName,
                PlaceParentId = State.PlaceParentId,

            }).OrderBy(i => i.PlaceName).ToList();
        }

        /// <summary>
        /// Districts whose parent is the given state; unlike the state and village lists, R is not
        /// checked.
        /// </summary>
        public async Task<List<District>> GetDistrictList(string StateId)
        {
            return DistrictRepository.AsNoTracking().Where(a => a.PlaceParentId == StateId).Select(District => new District
            {
                PlaceParentId = District.PlaceParentId,
                DistrictId = District.DistrictId,
                PlaceName = District.PlaceName,

            }).OrderBy(i => i.PlaceName).ToList();
        }

        /// <summary>
        /// Taluks whose parent is the given district, sorted by name.
        /// </summary>
        public async Task<List<Taluk>> GetTalukList(string DistrictId)
        {
            return TalukRepository.AsNoTracking().Where(a => a.PlaceParentId == DistrictId).Select(taluk => new Taluk
            {
                PlaceParentId = taluk.PlaceParentId,
                TalukId = taluk.talukid,
                PlaceName = taluk.PlaceName,
            }).OrderBy(i => i.PlaceName).ToList();
        }


        /// <summary>
        /// Post offices of the given district plus all post offices that have no district. E.g.
        /// asking for district "D1" returns rows with DistrictID "D1" and rows with a null
        /// DistrictID, sorted by post name.
        /// </summary>
        public async Task<List<PinMast>> GetPostList(string DistrictId)
        {
            return PinMastRepository.AsNoTracking().Where(a => a.DistrictID == DistrictId || a.DistrictID == null ).Select(PinMast => new PinMast
            {
                DistrictId = PinMast.DistrictID,
                PinMastId = PinMast.PinMastID,
                Post = PinMast.Post,
                PinCode = PinMast.PinCode,
            }).OrderBy(i => i.Post).ToList();


        }


        /// <summary>
        /// Same projection as GetVillageListAll but without the R filter, so a row with any R value
        /// is returned.
        /// </summary>
        public async Task<List<Village>> GetVillageListById(string VillageId)
        {
            return VillageRepository.AsNoTracking().Where(i => i.villageId == VillageId).Select(Village => new Village
            {

                VillageId = Village.villageId,
                PlaceName = Village.PlaceName,
                DistrictName = Village.DistrictName,
                StateName = Village.StateName,
                Talukname = Village.Talukname,
                DistrictId = Village.DistrictId,
                StateId = Village.StateId,
                talukid = Village.talukid,
                CountryId = Village.countryid,
                CountryName = Village.CountryName,
            }).OrderBy(i => i.PlaceName).ToList();
        }

        /// <summary>
        /// Fetches a single district by id as a list, with no R filter.
        /// </summary>
        public async Task<List<District>> GetDistrictListById(string DistrictId)
        {
            return DistrictRepository.AsNoTracking().Where(a => a.DistrictId == DistrictId).Select(District => new District
            {
                PlaceParentId = District.PlaceParentId,
                DistrictId = District.DistrictId,
                PlaceName = District.PlaceName,

            }).OrderBy(i => i.PlaceName).ToList();
        }

        /// <summary>
        /// Fetches a single taluk by id as a list; TalukId is filled from the stored talukid
        /// column.
        /// </summary>
        public async Task<List<Taluk>> GetTalukListById(string TalukId)
        {
            return TalukRepository.AsNoTracking().Where(a => a.talukid == TalukId).Select(Taluk => new Taluk
            {
                PlaceParentId = Taluk.PlaceParentId,
                TalukId = Taluk.talukid,
                PlaceName = Taluk.PlaceName,
            }).OrderBy(i => i.PlaceName).ToList();
        }


        /// <summary>
        /// Fetches a single state by id as a list, including its parent country id.
        /// </summary>
        public async Task<List<State>> GetStateListById(string StateId)
        {
            return StateRepository.AsNoTracking().Where(a => a.StateId == StateId).Select(State => new State
            {
                StateId = State.StateId,
                PlaceName = State.PlaceName,
                PlaceParentId = State.PlaceParentId,

            }).OrderBy(i => i.PlaceName).ToList();
        }

        /// <summary>
        /// Every post office whose Post name equals the argument exactly; several pin codes can
        /// share one post name.
        /// </summary>
        public async Task<List<PinMast>> GetPostListById(string Post)
        {
            return PinMastRepository.AsNoTracking().Where(a => a.Post == Post).Select(PinMast => new PinMast
            {
                DistrictId = PinMast.DistrictID,
                PinMastId = PinMast.PinMastID,
                Post = PinMast.Post,
                PinCode = PinMast.PinCode
            }).OrderBy(i => i.Post).ToList();
        }


        /// <summary>
        /// Returns one membership view row for the mobile number; the AcMastId argument takes no
        /// part in the query.
        /// </summary>
        public async Task<MemberShipView> GetMemIdData(string MobileNo,string AcMastId)
        {
            try
            {
                // Among rows for the mobile number, the lowest PlanPriority wins and ties go to
                // the latest AmcEndDt. The result's Pfix comes from MemHdPfix, while the view's
                // own Pfix is copied into ValayaPfix.
                var query = MemberShipViewRepository.AsNoTracking().Where(i => i.MobileNo == MobileNo).
                Select(MemberShipView => new Membership.ViewModel.Models.MemberShipView
                {
                    Name = MemberShipView.Name,
                    AcOpenDt = MemberShipView.AcOpenDt,
                    Accountk = MemberShipView.Accountk,
                    AmcStartDt = MemberShipView.AmcStartDt,
                    AmcEndDt = MemberShipView.AmcEndDt,
                    MemHdPfix = MemberShipView.MemHdPfix,
                    Cdt = MemberShipView.Cdt,
                    AcMastId = MemberShipView.AcMastId,
                    AcParentId = MemberShipView.AcParentId,
                    PlanPriority = MemberShipView.PlanPriority,                   
                    ValayaPfix = MemberShipView.Pfix,
                    vcno  = MemberShipView.VcNo,
                    PfixType = MemberShipView.PfixType,
                    Pfix  = MemberShipView.MemHdPfix,
                    Account = MemberShipView.Account, 
                    TradeCode = MemberShipView.TradeCode,

                }).OrderBy(i => i.PlanPriority).ThenByDescending(i => i.AmcEndDt).FirstOrDefault();
                return await Task.FromResult(query);
            }
            catch(Exception e)
            {

            }
            // Reached when the query throws; the exception is dropped and the caller gets null.
            return null;
         }


        /// <summary>
        /// Returns the AcMastId, Pfix and Email of the account with that id and R equal to 0, as a
        /// deferred query run when the caller enumerates it.
        /// </summary>
        public async Task<IEnumerable<AcMast>> GetAcMastPfixById(string AcMastId)
        {
            try
            {
                return acMastUnitOfWork.acMast.AsNoTracking().Where(i => i.AcMastId == AcMastId && i.R==0).Select(acMast => new AcMast
                {
                    AcMastId = acMast.AcMastId,
                    Pfix = acMast.Pfix,
                    Email = acMast.Email
                }).AsEnumerable().AsQueryable();

            }
            catch(Exception e)
            {

            }
            return null;
        }

        /// <summary>
        /// Every account of the party with R equal to 0, newest creation time (CDT) first, giving
        /// id, Pfix and DesignationId.
        /// </summary>
        public async Task<List<AcMast>> GetMemPlanDet(string PartyMastId)
        {
            try
            {
                return await Task.FromResult(acMastUnitOfWork.acMast.AsNoTracking().Where(i => i.PartyMastId == PartyMastId && i.R == 0).OrderByDescending(acMast => acMast.CDT).Select(acMast => new AcMast
                {
                    AcMastId = acMast.AcMastId,
                    Pfix = acMast.Pfix,
                    DesignationId = acMast.DesignationId
                }).ToList());
            }
            catch(Exception)
            {

            }
            // An exception while querying yields null rather than an empty list.
            return null;
        }

        /// <summary>
        /// Handles both insert (EntryEnum.Add) and edit of an account; any exception is caught and
        /// its message put into the response instead of being thrown.
        /// </summary>
        public async Task<EntryResponse> PostAcMast(AcMastModel model, UserModel userModel)
        {
            EntryResponse response = new EntryResponse();
            try
            {
                if (model.EntryEnum == EntryEnum.Add)
                {
                    // The new instance is replaced at once by the mapped entity, so only the
                    // mapper's result is used.
                    Database.Core.Domain.AcMast AcMast = new Database.Core.Domain.AcMast();

                    AcMast = Mapper.Map<Database.Core.Domain.AcMast>(model.acMast);

                    // A null id from SPService becomes "", and the insert goes ahead with that id.
                    AcMast.AcMastId = SPService.GetNewPrimaryIdSmall("AcMast") ?? "";


                    // A null or empty RefAcmastId becomes string.Empty before it is passed to the
                    // account-number generator.
                    string strAdseq = string.IsNullOrEmpty(model.acMast.RefAcmastId) ? string.Empty : model.acMast.RefAcmastId;


                    // Any loginModel sent by the caller is discarded; its values are read from
                    // tenant configuration below.
                    model.loginModel = new LoginModel();


                    var UserConfigSubs = GetUserConfigSub();
                    var locSec = GetLocSec();

                    // Without configuration rows loginModel keeps its defaults, so the phid and
                    // LocId set later come from those defaults.
                    if (UserConfigSubs.Count() > 0)
                    {

                        // Each code must appear exactly once: a missing code makes SingleOrDefault
                        // return null and .AnyValue throw, a duplicate makes SingleOrDefault
                        // throw, and the outer catch turns either into an error response.
                        model.loginModel.BankAc = UserConfigSubs.Where(i => i.ConfigCode == "PGBA").SingleOrDefault().AnyValue;
                        model.loginModel.BankAcNo = UserConfigSubs.Where(i => i.ConfigCode == "ACN").SingleOrDefault().AnyValue;

                        model.loginModel.ActivePhId = UserConfigSubs.Where(i => i.ConfigCode == "CNL").SingleOrDefault().AnyValue;
                        model.loginModel.ActiveSecId = UserConfigSubs.Where(i => i.ConfigCode == "CNS").SingleOrDefault().AnyValue;

                        // The prefixes are the BrPfix of the LocSec rows whose ids equal the
                        // configured ActivePhId and ActiveSecId.
                        model.loginModel.LocPfix = locSec.Where(i => i.LocSecId == model.loginModel.ActivePhId.ToString()).SingleOrDefault().BrPfix;
                        model.loginModel.SecPfix = locSec.Where(i => i.LocSecId == model.loginModel.ActiveSecId.ToString()).SingleOrDefault().BrPfix;

                    }

                    // Looks up the numbering setting for the chosen plan with action code 1; a
                    // null result makes the NomastID read below throw, which ends in the catch.
                    var MemShipAcNoSetting = await GetMemShipAcNoSetting(model.acMast.DesignationId, userModel.SDID, 1);

                    // Generates the account number from the setting's NomastID, the prefixes on
                    // loginModel and strAdseq; its parts (pPfix, vcNo, sPfix, shortAc, pZero, no)
                    // are copied into the entity inside the transaction.
                    Number Acnumber = SPService.CreateNewAccountNumber<Number>(context, MemShipAcNoSetting.NomastID, model.loginModel, strAdseq);

                    // One UTC timestamp is reused for CDT and AcOpenDt, while EDT further down
                    // takes local time.
                    DateTime serverDt = DateTime.UtcNow;

                    // Reads the parent account named in the setting; its AcSuperId and AcActId are
                    // copied to the new account, so a missing parent makes that copy throw.
                    var AcMastDet = GetAcmastDet(MemShipAcNoSetting.AcmastID);
                    

                    var transNumber = SPService.GetTransNo(DateTime.Today);

                    // The execution strategy may run the delegate again after a transient failure,
                    // so everything inside must cope with being repeated; the number, id and
                    // transaction number were fixed before it and stay the same on a retry.
                    context.Database.CreateExecutionStrategy().Execute(() =>
                    {

                        using (var transaction = context.Database.BeginTransaction())
                        {

                            // Takes the ADO.NET transaction beneath EF's wrapper; the commit below
                            // goes through this object.
                            var dbContextTransaction = context.Database.CurrentTransaction.GetDbTransaction();

                            AcMast.AcMastId = AcMast.AcMastId;
                            // The fields from here on overwrite what the mapper produced, so
                            // values sent by the caller for these columns are ignored.
                            AcMast.TNO = transNumber;
                            AcMast.SlNo = 0;
                            AcMast.Type = 3;
                            AcMast.BalSheet = 1;
                            AcMast.HasSubAc = 0;
                            AcMast.LinkSub = 0;
                            AcMast.Inveffect = 0;
                            AcMast.isvatHead = 0;
                            AcMast.EDT = DateTime.Now;
                            AcMast.CDT = serverDt;
                            AcMast.BillToBill = 0;
                            AcMast.QuickAdd = 0;
                            AcMast.ShrinkType = 0;
                            AcMast.PrintOrder = 0;
                            AcMast.Contactperson = " ";
                            AcMast.PartyRefType = 0;
                            AcMast.ResPhoneCode = " ";
                            AcMast.OfficePhoneCode = " ";
                            AcMast.salute = " ";
                            AcMast.NoEntryType = 1;
                            AcMast.isFromCenter = 1;
                            AcMast.Grade = " ";
                            // phid and LocId both take the configured ActivePhId.
                            AcMast.phid = model.loginModel.ActivePhId;
                            AcMast.IsClosed = 0;
                            AcMast.DrCr = 0;
                            // PanNo, TaxNo and DoorNo are always reset, whatever the caller sent.
                            AcMast.PanNo = " ";
                            AcMast.MobileCode = " ";
                            AcMast.ExtCode = " ";
                            AcMast.SplitFlag = 0;
                            AcMast.Add3 = " ";
                            // Null PinCode and Post become a single space.
                            AcMast.PinCode = model.acMast.PinCode == null ? " " : model.acMast.PinCode;
                            AcMast.TaxNo = "";
                            AcMast.OfficePhoneNo = "";
                            AcMast.R = 0;
                            AcMast.T = 0;
                            AcMast.ResPhoneNo = "";
                            AcMast.SDID = userModel.SDID ;
                            AcMast.mid = "BSHAREMASTER#";
                            AcMast.NomastId = MemShipAcNoSetting.NomastID;
                            // Each audit field takes the user name or id, or "SELF" when that
                            // value is null.
                            AcMast.UC = userModel.username == null ? "SELF" : userModel.username;
                            AcMast.UCID = userModel.Id == null ? "SELF" : userModel.Id;
                            AcMast.UID = userModel.Id == null ? "SELF" : userModel.Id;
                            AcMast.UN = userModel.username == null ? "SELF" : userModel.username;
                            AcMast.OID = userModel.Id == null ? "SELF" : userModel.Id;
                            AcMast.AP = userModel.username == null ? "SELF" : userModel.username;
                            AcMast.AID = userModel.Id == null ? "SELF" : userModel.Id;
                            AcMast.DoorNo = " ";
                            AcMast.Post = model.acMast.Post == null ? " " : model.acMast.Post;
                            AcMast.LocId = model.loginModel.ActivePhId;
                            // A single-space prefix from the generator is stored as "".
                            AcMast.Pfix = Acnumber.pPfix == " " ? "" : Acnumber.pPfix;
                            AcMast.Vcno = Acnumber.vcNo;
                            AcMast.Sfix = Acnumber.sPfix;
                            AcMast.Accountk = Acnumber.shortAc;
                            // The new account hangs under the parent account named in the
                            // membership setting.
                            AcMast.AcParentId = MemShipAcNoSetting.AcmastID;
                            AcMast.Pzero = Acnumber.pZero;
                            AcMast.Account = Acnumber.no;
                            AcMast.AcSuperId = AcMastDet.AcSuperId;
                            AcMast.AcActId = AcMastDet.AcActId;
                            AcMast.AcOpenDt = serverDt;

                            // Complete() saves the new row inside the open transaction; if it
                            // throws, the commit never runs and disposing the transaction rolls
                            // the insert back.
                            acMastUnitOfWork.acMast.Add(AcMast);
                            acMastUnitOfWork.Complete();


                            dbContextTransaction.Commit();

                            response.IsValid = true;
                            // The response carries the id created before the transaction.
                            response.Id = AcMast.AcMastId;

                        }
                    });

                    return response;




                }
                else
                {

                    Database.Core.Domain.AcMast openAcMast = new Database.Core.Domain.AcMast();

                    // Edit branch: IsClosed 0 copies the contact details onto every account of the
                    // party; any other value closes the party's other open account.
                    if (model.acMast.IsClosed == 0)
                    {
                        List<Database.Core.Domain.AcMast> acMasts = new List<Database.Core.Domain.AcMast>();
                        // Loaded untracked, so each row is attached through Update and saved by
                        // the Complete() after the loop.
                        acMasts = acMastUnitOfWork.acMast.AsNoTracking().Where(i => i.PartyMastId == model.acMast.PartyMastId).ToList();

                        foreach (var item in acMasts)
                        {
                            // Only name, mobile, both address lines, relation, Pname and email are
                            // copied; other columns keep their stored values.
                            item.name = model.acMast.Name;
                            item.MobileNo = model.acMast.MobileNo;
                            item.Add1 = model.acMast.Add1;
                            item.Add2 = model.acMast.Add2;
                            item.Prelation = model.acMast.Prelation;
                            item.Pname = model.acMast.Pname;
                            item.Email = model.acMast.Email;

                            acMastUnitOfWork.acMast.Update(item);
                        }
                        acMastUnitOfWork.Complete();

                        // The response echoes the caller's account id, though every account of the
                        // party was changed.
                        response.Id = model.acMast.AcMastId;
                        response.IsValid = true;

                    }
                    else
                    {
                        // Searches for an open account of the same party other than the one passed
                        // in; more than one match makes SingleOrDefault throw, which ends in the
                        // catch.
                        openAcMast = acMastUnitOfWork.acMast.AsNoTracking().Where(i => i.AcMastId != model.acMast.AcMastId && i.PartyMastId == model.acMast.PartyMastId && i.IsClosed == 0).SingleOrDefault();
                        if (openAcMast != null)
                        {
                        // The other account takes the caller's IsClosed value; the account passed
                        // in is not written here.
                        openAcMast.IsClosed = model.acMast.IsClosed;

                        acMastUnitOfWork.acMast.Update(openAcMast);
                        acMastUnitOfWork.Complete();
                        }

                      

                        // Falls back to the caller's account id when no other open account was
                        // found.
                        response.Id = openAcMast?.AcMastId ?? model.acMast.AcMastId;
                        response.IsValid = true;
                    }

                }
                return response;
            }

            catch (Exception e)
            {
                // The exception message is stored under "ErrorMessage"; IsValid is not set on this
                // path.
                response.ErrorModel.Exceptions["ErrorMessage"] = e.Message;
            }
            return response;
        }

        /// <summary>
        /// Returns the first numbering setting for the plan (ITMastId) and action code, or null
        /// when none exists; the Sdid argument takes no part in the filter.
        /// </summary>
        public async Task<MemShipAcNoSetting> GetMemShipAcNoSetting(string ITMastId, string Sdid, Int16 ActionCode)
        {
            try
            {
                return MemShipAcNoSettingRepository.GetAsQuery(i => i.ITMastId == ITMastId && i.ActionCode == ActionCode).Select(Plan => new Membership.ViewModel.Models.MemShipAcNoSetting { ITMastId = Plan.ITMastId, Amount = Plan.Amount, RegAmount = Plan.RegAmount, DD = Plan.DD, MM = Plan.MM, YY = Plan.YY, Remark = Plan.Remark, NomastID = Plan.NomastID, AcmastID = Plan.AcmastID, RegAcmastID = Plan.RegAcmastID, PfixType = Plan.PfixType }).FirstOrDefault();
            }
            catch(Exception e)
            {
                throw;
            }
            return null;
        }

        /// <summary>
        /// Configuration rows of ConfigMastId "#CMS1154" for the current tenant, as
        /// ConfigCode/AnyValue pairs; PostAcMast looks codes up in this list.
        /// </summary>
        public List<UserConfigSub> GetUserConfigSub()
        {
            return UserConfigSubRepository.GetAsQuery(i => i.ConfigMastId == "#CMS1154" && i.SDID == TenantGetter.sdid).Select(UserConfigSub => new UserConfigSub
            {
                ConfigMastId = UserConfigSub.ConfigMastId,
                ConfigCode = UserConfigSub.ConfigCode,
                AnyValue = UserConfigSub.AnyValue
            }).ToList();
        }

        /// <summary>
        /// Every LocSec row with its BrPfix, unfiltered by tenant; PostAcMast picks prefixes from
        /// it by id.
        /// </summary>
        public List<LocSec> GetLocSec()
        {
            return LocSecRepository.AsNoTracking().Select(LocSec => new LocSec
            {
                LocSecId = LocSec.LocSecId,
                BrPfix = LocSec.BrPfix,
                name = LocSec.name,
                SDID = LocSec.SDID
            }).ToList();
        }

        /// <summary>
        /// Returns the account with that id if both R and T are 0, else null; PostAcMast and
        /// UpdatePending read AcSuperId and AcActId from it.
        /// </summary>
        public AcMast GetAcmastDet(string AcmastId)
        {
            return AcMastRepository.GetAsQuery(i => i.R == 0 && i.T == 0).Where(AcMast => AcMast.AcMastId == AcmastId).Select(AcMast => new Membership.ViewModel.Models.AcMast
            {
                AcActId = AcMast.AcActId,
                AcParentId = AcMast.AcParentId,
                AcSuperId = AcMast.AcSuperId,
                AcMastId = AcMast.AcMastId,
                MobileNo = AcMast.MobileNo,
                PartyMastId = AcMast.PartyMastId,
                IsClosed = AcMast.IsClosed
            }).FirstOrDefault();

        }

        public List<AcMast> GetAcmast(string RejectAcmastID)
        {
            // A one-element array so the filter reads as Any over its values.
            string[] para = { RejectAcmastID };
            // Matches by substring, not equality: "12" also matches ids such as "112" and "1203".
            // Only rows with R equal to 0 count.
            return AcMastRepository.GetAsQuery(i => para.Any(p =>i.AcMastId.Contains(p))&& i.R == 0).Select(AcMast => new Membership.ViewModel.Models.AcMast
            {
                Account =  AcMast.Account,
                AcParentId = AcMast.AcParentId,
                AcMastId =  AcMast.AcMastId,
                AcSuperId = AcMast.AcSuperId,
               
            }).ToList();

        }

        /// <summary>
        /// Moves the party's newest account to the plan in model.acMast.DesignationId; it has no
        /// try/catch, so failures reach the caller.
        /// </summary>
        public async Task<EntryResponse> UpdatePending(AcMastModel model, UserModel userModel)
        {
            EntryResponse response = new EntryResponse();

            // Same lookup as PostAcMast; a missing setting makes the NomastID read below throw.
            var MemShipAcNoSetting = await GetMemShipAcNoSetting(model.acMast.DesignationId, userModel.SDID, 1);

            DateTime serverDt = DateTime.UtcNow;

            var AcMastDet = GetAcmastDet(MemShipAcNoSetting.AcmastID);

            // First() throws when the party has no accounts; the newest by CDT is the one updated.
            Database.Core.Domain.AcMast AcMast = acMastUnitOfWork.acMast.AsNoTracking().Where(i => i.PartyMastId == model.acMast.PartyMastId).OrderByDescending(i => i.CDT).First();
            // EDT takes local time and AcOpenDt the UTC timestamp taken above.
            AcMast.EDT = System.DateTime.Now;
            AcMast.NomastId = MemShipAcNoSetting.NomastID;
            // The account moves under the parent account from the new plan's setting and takes
            // that parent's AcSuperId and AcActId.
            AcMast.AcParentId = MemShipAcNoSetting.AcmastID;
            AcMast.AcSuperId = AcMastDet.AcSuperId;
            AcMast.AcActId = AcMastDet.AcActId;
            AcMast.AcOpenDt = serverDt;
            AcMast.DesignationId = model.acMast.DesignationId;
            // The entity was loaded untracked, so Update attaches it and Complete() saves it.
            acMastUnitOfWork.acMast.Update(AcMast);
            acMastUnitOfWork.Complete();

            response.Id = AcMast.AcMastId;
            response.IsValid = true;

            return response;
        }


        /// <summary>
        /// Returns the first account with R equal to 0 belonging to the party under the given
        /// parent account, or null; only the ids are filled.
        /// </summary>
        public async Task<AcMast> GetAcmastRecord(string AcParentid, string PartymastId)
        {

            return AcMastRepository.AsNoTracking().Where(acmast => acmast.AcParentId == AcParentid && acmast.PartyMastId == PartymastId && acmast.R==0).Select(acmast =>new AcMast
            {
                PartyMastId = acmast.PartyMastId,
                AcParentId = acmast.AcParentId,
                AcMastId = acmast.AcMastId

            }).FirstOrDefault();
        }
    }
}
