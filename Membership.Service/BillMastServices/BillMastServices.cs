/*
 * Records membership plan bills and their accounting entries in the tenant database through Entity
 * Framework Core. PostBillMast either creates a bill header with its address, item, payment-mode
 * and narration rows, numbered through ISPService and priced from the plan setting, or edits an
 * existing bill's status, shift and narration and rebuilds its trade code. UpdateBillMast later
 * adds the debit and credit voucher rows for a bill. Both read the tenant's configuration rows
 * (bank account, active location and section) and the location prefixes first; the insert path and
 * UpdateBillMast write inside a transaction run through the context's execution strategy. The
 * remaining methods are read-only lookups and listing queries filtered on the bill's R and T
 * values.
 */
using AutoMapper;
using Base.ViewModel;
using Base.ViewModel.Entry;
using Database.Core.Domain;
using Database.Data;
using Database.Data.DbTenant;
using Membership.Service.BillMastServices;
using Membership.Service.Services.SPService;
using Membership.Service.UnitOfWork;
using Membership.ViewModel.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using Razorpay.Api;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Membership.Service.BillMastServices
{
    /// <summary>
    /// Implements IBillMastServices. One instance holds one context, so the insert, edit and
    /// voucher steps of a request share its change tracker and any transaction opened on it.
    /// </summary>
    public class BillMastServices : IBillMastServices
    {
        /// <summary>
        /// Unit of work exposing the BillMast repository; its Complete call persists the tracked
        /// changes, and each transaction commit below depends on Complete having run first.
        /// </summary>
        private readonly IBillMastUnitOfWork BillMastUnitOfWork;
        /// <summary>
        /// Tenant database context shared by every repository built in the constructor, and used
        /// directly for transactions and for the plan-name subqueries in the listing methods.
        /// </summary>
        private readonly AcsampleDbContext context;
        /// <summary>
        /// Supplies transaction numbers, new primary ids, bill numbers and the voucher account
        /// head; every generated key and number in this class comes from it.
        /// </summary>
        private readonly ISPService SPService;


        /// <summary>
        /// These repositories are constructed over the shared context instead of being injected, so
        /// they see the same tracked entities and transactions as BillMastUnitOfWork.
        /// </summary>
        private readonly IRepository<Database.Core.Domain.MemShipAcNoSetting> MemShipAcNoSettingRepository;
        private readonly IRepository<Database.Core.Domain.OrderMast> OrderMastRepository;
        private readonly IRepository<Database.Core.Domain.UserConfigSub> UserConfigSubRepository;
        private readonly IRepository<Database.Core.Domain.LocSec> LocSecRepository;
        private readonly IRepository<Database.Core.Domain.AllMast> AllMastRepository;
        private readonly IRepository<Database.Core.Domain.AcMast> AcMastRepository;
        private readonly IRepository<Database.Core.Domain.PartyMast> PartyMastRepository;
        private readonly IRepository<Database.Core.Domain.PartyExtra> PartyExtraRepository;
        private readonly IRepository<Database.Core.Domain.BillAdd> BillAddRepository;
        private readonly IRepository<Database.Core.Domain.NarrationX> NarrationXRepository;
        /// <summary>
        /// Source of the current tenant's sdid, which restricts configuration rows to that tenant.
        /// </summary>
        private readonly ITenantGetter TenantGetter;

        /// <summary>
        /// Converts between domain entities and view models; the insert path maps the request onto
        /// a new entity and then overwrites most of its fields.
        /// </summary>
        IMapper Mapper { get; set; }

        /// <summary>
        /// Builds every repository from the injected context, so none of them is injected
        /// separately.
        /// </summary>
        public BillMastServices(
            IBillMastUnitOfWork BillMastUnitOfWork, AcsampleDbContext context,
            IMapper mapper, ITenantGetter TenantGetter, ISPService SPService)
        {
            this.BillMastUnitOfWork = BillMastUnitOfWork;
            this.context = context;
            this.Mapper = mapper;
            this.MemShipAcNoSettingRepository = new Repository<Database.Core.Domain.MemShipAcNoSetting>(context);
            this.OrderMastRepository = new Repository<Database.Core.Domain.OrderMast>(context);
            this.UserConfigSubRepository = new Repository<Database.Core.Domain.UserConfigSub>(context);
            this.LocSecRepository = new Repository<Database.Core.Domain.LocSec>(context);
            this.AllMastRepository = new Repository<Database.Core.Domain.AllMast>(context);
            this.AcMastRepository = new Repository<Database.Core.Domain.AcMast>(context);
            this.PartyMastRepository = new Repository<Database.Core.Domain.PartyMast>(context);
            this.BillAddRepository = new Repository<Database.Core.Domain.BillAdd>(context);
            this.NarrationXRepository = new Repository<Database.Core.Domain.NarrationX>(context);
            this.PartyExtraRepository = new Repository<Database.Core.Domain.PartyExtra>(context);
            this.context = context;
            this.TenantGetter = TenantGetter;
            this.SPService = SPService;
        }

        /// <summary>
        /// Creates a new bill when EntryEnum is Insert and otherwise edits the bill named by
        /// BillMast.BillMastId. Errors thrown inside either try block are returned in ErrorModel
        /// under ErrorMessage with IsValid not set; on success IsValid is true and Id holds the
        /// bill id.
        /// </summary>
        public async Task<EntryResponse> PostBillMast(BillMastModel BillMastModel, UserModel userModel)
        {
            // The insert lambda fills and returns this same instance, so it is returned at the end
            // whether or not the lambda's result is read.
            var response = new EntryResponse();
            if (BillMastModel.EntryEnum == EntryEnum.Insert)
            {
                // A fresh LoginModel replaces whatever the client sent and is filled from tenant
                // configuration below.
                BillMastModel.loginModel = new LoginModel();
                // Both lists are loaded in full up front and filtered in memory below.
                List<Membership.ViewModel.Models.UserConfigSub> UserConfigSub = GetUserConfigSub();
                List<Membership.ViewModel.Models.LocSec> LocSec = GetLocSec();
                // Collapses any non-zero shift to 1, so Shift is 0 or 1 from here on; a shift of 3
                // becomes 1. The value is also passed as the ActionCode for the plan setting
                // lookup.
                if (BillMastModel.BillMast.Shift != 0)
                {
                    BillMastModel.BillMast.Shift = 1;
                }
                // With no configuration rows the login values stay null, and numbering and the
                // bill's location fields then receive nulls.
                if (UserConfigSub.Count > 0)
                {
                    // Each code must exist exactly once: SingleOrDefault throws on a duplicate,
                    // and a missing code yields null so reading AnyValue throws. This runs before
                    // the try block, so such exceptions reach the caller instead of the response.
                    BillMastModel.loginModel.BankAc = UserConfigSub.Where(i => i.ConfigCode == "PGBA").SingleOrDefault().AnyValue;
                    BillMastModel.loginModel.BankAcNo = UserConfigSub.Where(i => i.ConfigCode == "ACN").SingleOrDefault().AnyValue;
                    BillMastModel.loginModel.ActivePhId = UserConfigSub.Where(i => i.ConfigCode == "CNL").SingleOrDefault().AnyValue;
                    BillMastModel.loginModel.ActiveSecId = UserConfigSub.Where(i => i.ConfigCode == "CNS").SingleOrDefault().AnyValue;
                    // The location prefix is the BrPfix of the LocSec row whose id equals the
                    // active location id, and the section prefix likewise comes from the active
                    // section id; both feed bill number generation.
                    BillMastModel.loginModel.LocPfix = LocSec.Where(i => i.LocSecId == BillMastModel.loginModel.ActivePhId.ToString()).SingleOrDefault().BrPfix;
                    BillMastModel.loginModel.SecPfix = LocSec.Where(i => i.LocSecId == BillMastModel.loginModel.ActiveSecId.ToString()).SingleOrDefault().BrPfix;
                }
                // One UTC instant stamps the bill's creation, date, time and entry fields so they
                // agree.
                DateTime serverDt = DateTime.UtcNow;

                // Numbering receives the active location id both as the location and as the
                // physical location.
                string locID = BillMastModel.loginModel.ActivePhId;
                string phId = BillMastModel.loginModel.ActivePhId;
                string secID = BillMastModel.loginModel.ActiveSecId;
                DateTime dt = serverDt;
                // District, taluk, parent and additional-sequence parts of the number are passed
                // empty.
                string districtId = "";
                string talukId = "";
                string districtCode = "";
                string talukCode = "";
                string locPfix = BillMastModel.loginModel.LocPfix;
                string secPfix = BillMastModel.loginModel.SecPfix;
                string parentIdPfix = "";
                string AddSq = "";
                // Pay code L or C selects the voucher type row; its NoMastId drives numbering and
                // its ids become VcTypeId and VcTypeSubId. Other codes give a null row, and
                // reading NoMastId from it below throws outside the try block.
                var AllMast = GetAllMastById(BillMastModel.BillMast.BillPayMode.PayCode);
                // One transaction number per posting, stamped on the header and on every child row
                // so they can be tied together.
                string transNumber = SPService.GetTransNo(DateTime.Today);
                // Plan setting for the chosen plan and shift; its AcmastID becomes the bill and
                // payment account. If no setting matches, the null result makes the later AcmastID
                // reads throw.
                Membership.ViewModel.Models.MemShipAcNoSetting MemShipAcNoSetting = await GetMemShipAcNoSetting(BillMastModel.BillMast.ItRef_F.ITMastId, userModel.SDID, BillMastModel.BillMast.Shift);
                var acMast = GetAcmastDet(MemShipAcNoSetting.AcmastID);

                BillMastModel.FactTableName = "BillMast";
                // The new primary id for the BillMast table also becomes BillMastId, and each
                // child key below is that id plus "_1".
                BillMastModel.BillMast.SequenceId = SPService.GetNewPrimaryIdSmall(BillMastModel.FactTableName);
                BillMastModel.BillMast.BillMastId = BillMastModel.BillMast.SequenceId;
                var No = string.Empty;
                No = "BillMastNumber";
                // Returns the voucher number with its prefix and suffix; vcNo becomes both the
                // numeric Vcno and the BillNo string.
                var BillMastNumber = SPService.NumberGeneration(context, AllMast.NoMastId, locID, phId, secID, dt, districtId, talukId, districtCode, talukCode, locPfix, secPfix, parentIdPfix, AddSq);
                var MemNo = string.Empty;

                var BillMast = new Database.Core.Domain.BillMast();
                try
                {

                    // Mapping copies the request's child objects; BillAdd, ItRef_F and BillPayMode
                    // are then written to without null checks, so the request must carry all
                    // three, while NarrationX is checked first.
                    BillMast = Mapper.Map<Database.Core.Domain.BillMast>(BillMastModel.BillMast);

                    // The execution strategy runs the lambda, which opens a transaction and
                    // returns the filled response; result and response refer to the same object.
                    var result = context.Database.CreateExecutionStrategy().Execute(() =>
                    {
                        using (var Transaction = context.Database.BeginTransaction())
                        {
                            // The underlying ADO.NET transaction is taken so it can be committed
                            // after the unit of work saves.
                            var DbTransaction = context.Database.CurrentTransaction.GetDbTransaction();
                            BillMast.BillMastId = BillMastModel.BillMast.BillMastId;
                            BillMast.SlNo = 0;
                            BillMast.TNO = transNumber;
                            BillMast.BillNo = BillMastNumber.vcNo.ToString();
                            BillMast.Vcno = BillMastNumber.vcNo;
                            BillMast.Sfix = BillMastNumber.sPfix;
                            BillMast.Pfix = BillMastNumber.pPfix;
                            BillMast.RefNo = " ";
                            BillMast.LocId = BillMastModel.loginModel.ActivePhId;
                            BillMast.SecId = BillMastModel.loginModel.ActiveSecId;
                            BillMast.phid = BillMastModel.loginModel.ActivePhId;
                            // Type ids come from the pay-mode row: its parent becomes VcTypeId and
                            // the row itself VcTypeSubId.
                            BillMast.VcTypeId = AllMast.AllParentId;
                            BillMast.VcTypeSubId = AllMast.AllMastId;
                            BillMast.Hide = 0;
                            // R starts at 0, which makes the bill visible to the R == 0 filters
                            // used by UpdateBillMast, the getters and the listings.
                            BillMast.R = 0;
                            // Credit and debit totals both equal the single item amount, so the
                            // header balances; an amount of 500 gives TotCr 500 and TotDr 500.
                            BillMast.TotCr = BillMastModel.BillMast.ItRef_F.Amount;
                            BillMast.TotDr = BillMastModel.BillMast.ItRef_F.Amount;
                            // Dt keeps only the date part of the UTC instant, while CDT and Tm
                            // keep the full value.
                            BillMast.CDT = serverDt;
                            BillMast.Dt = serverDt.Date;
                            BillMast.Tm = serverDt;
                            BillMast.NoMastId = AllMast.NoMastId;
                            // These constant markers are written unchanged on every bill created
                            // by this path.
                            BillMast.ShrinkType = 0;
                            BillMast.mid = "#BRPA";
                            BillMast.NoEntryType = 1;
                            BillMast.VoFormType = 24;
                            BillMast.IsTranSkip = 0;
                            BillMast.Shift = BillMastModel.BillMast.Shift;
                            // Audit fields fall back to SELF when the caller has no username or
                            // id: the name fields UC, UN and AP take the username, and the id
                            // fields UCID, UID, OID and AID take the id.
                            BillMast.UC = userModel.username ==null? "SELF" :userModel.username;
                            BillMast.UCID = userModel.Id == null ? "SELF" : userModel.Id;
                            BillMast.UID = userModel.Id == null ? "SELF" : userModel.Id;
                            BillMast.UN = userModel.username == null ? "SELF" : userModel.username;
                            BillMast.OID = userModel.Id == null ? "SELF" : userModel.Id;
                            BillMast.AP = userModel.username == null ? "SELF" : userModel.username;
                            BillMast.AID = userModel.Id == null ? "SELF" : userModel.Id;
                            // The bill's account comes from the plan setting, not from the
                            // request.
                            BillMast.AcmastId = MemShipAcNoSetting.AcmastID;
                            BillMast.EDT = serverDt;
                            BillMast.SdId = userModel.SDID;


                            // Key is BillMastId plus "_1"; a bill id 1234 gives "1234_1". The
                            // item, payment-mode and narration rows reuse the same suffix in their
                            // own tables.
                            BillMast.BillAdd.BillAddId = BillMastModel.BillMast.BillMastId + "_1";
                            BillMast.BillAdd.BillMastId = BillMastModel.BillMast.BillMastId;
                            // A null or empty sub-account in the request is stored as an empty
                            // string.
                            BillMast.BillAdd.AcSubId = string.IsNullOrEmpty(BillMastModel.BillMast.AcSubId) ? string.Empty : BillMastModel.BillMast.AcSubId;
                            BillMast.BillAdd.SlNo = 0;
                            // When the header account set above is empty this stores an empty
                            // string; otherwise it copies the request's AcmastId.
                            BillMast.BillAdd.AcmastId = string.IsNullOrEmpty(BillMast.AcmastId) ? string.Empty : BillMastModel.BillMast.AcmastId;
                            BillMast.BillAdd.AcheadId = string.Empty;
                            BillMast.BillAdd.PartyBillNo = string.Empty;
                            // Address, totals and document fields are reset to empty strings, zero
                            // or null; only ids, accounts, entry time, transaction number and
                            // dispatch party carry data.
                            BillMast.BillAdd.PartyDt = null;
                            BillMast.BillAdd.Name = string.Empty;
                            BillMast.BillAdd.Add1 = string.Empty;
                            BillMast.BillAdd.Add2 = string.Empty;
                            BillMast.BillAdd.Add3 = string.Empty;
                            BillMast.BillAdd.post = string.Empty;
                            BillMast.BillAdd.PinCode = string.Empty;
                            BillMast.BillAdd.PhoneCode = string.Empty;
                            BillMast.BillAdd.PhoneNo = null;
                            BillMast.BillAdd.Totamt = 0.00M;
                            BillMast.BillAdd.TotTax = 0.00M;
                            BillMast.BillAdd.Totterm = 0.00M;
                            BillMast.BillAdd.Roundoff = 0.00M;
                            BillMast.BillAdd.Totadj = 0.00M;
                            BillMast.BillAdd.Totnetamt = 0.00M;
                            BillMast.BillAdd.Totsmanamt = 0.00M;
                            BillMast.BillAdd.TotDiscount = 0.00M;
                            BillMast.BillAdd.R = 0;
                            BillMast.BillAdd.T = 0;
                            BillMast.BillAdd.GrossTot = 0.00M;
                            BillMast.BillAdd.TotItem = 0.00M;
                            BillMast.BillAdd.LocId = string.Empty;
                            BillMast.BillAdd.Term = string.Empty;
                            BillMast.BillAdd.VehicleNo = string.Empty;
                            BillMast.BillAdd.LRNo = string.Empty;
                            BillMast.BillAdd.TotQty = 0.00M;
                            BillMast.BillAdd.TotTQty = 0.00M;
                            BillMast.BillAdd.TotMQty = 0.00M;
                            BillMast.BillAdd.EDT = serverDt;
                            BillMast.BillAdd.Remark = string.Empty;
                            BillMast.BillAdd.CrDay = 0.00M;
                            BillMast.BillAdd.TinNo = string.Empty;
                            BillMast.BillAdd.deliName = string.Empty;
                            BillMast.BillAdd.deliAdd1 = string.Empty;
                            BillMast.BillAdd.deliAdd2 = string.Empty;
                            BillMast.BillAdd.deliAdd3 = string.Empty;
                            BillMast.BillAdd.phid = string.Empty;
                            BillMast.BillAdd.Pkgs = 0.00M;
                            BillMast.BillAdd.ActualWT = 0.00M;
                            BillMast.BillAdd.Tno = transNumber;
                            BillMast.BillAdd.CSTNo = string.Empty;
                            BillMast.BillAdd.IsStockBook = 0;
                            BillMast.BillAdd.StockBookId = string.Empty;
                            BillMast.BillAdd.distance = 0.00M;
                            BillMast.BillAdd.IRN = string.Empty;
                            BillMast.BillAdd.AckNo = string.Empty;
                            BillMast.BillAdd.QRCode = string.Empty;
                            BillMast.BillAdd.EWBNo = string.Empty;
                            // The dispatch party id links this bill to its member: the approval
                            // and rejection listings and GetIdStatus all join or filter on it.
                            BillMast.BillAdd.DispPartyMastID = BillMastModel.BillMast.BillAdd.DispPartyMastID;

                            // Item row keyed the same way as the address row.
                            BillMast.ItRef_F.ItRef_FID = BillMastModel.BillMast.BillMastId + "_1";
                            BillMast.ItRef_F.R = 0;
                            BillMast.ItRef_F.SlNo = 0;
                            BillMast.ItRef_F.LocID = BillMastModel.loginModel.ActivePhId;
                            BillMast.ItRef_F.EDt = DateTime.Now;
                            BillMast.ItRef_F.phid = BillMastModel.loginModel.ActivePhId;
                            BillMast.ItRef_F.TNo = transNumber;
                            BillMast.ItRef_F.GoodsMastId = null;
                            // Placeholder; the edit branch of this method later replaces TradeCode
                            // with the formatted membership code.
                            BillMast.ItRef_F.TradeCode = " ";
                            BillMast.ItRef_F.ITMastId = BillMastModel.BillMast.ItRef_F.ITMastId;
                            BillMast.ItRef_F.EntryQty = " ";
                            BillMast.ItRef_F.UnitId = null;
                            BillMast.ItRef_F.Rate = 0.00M;
                            BillMast.ItRef_F.RatePer = " ";
                            // Amount matches the header totals and the payment-mode amount, all
                            // taken from the request item.
                            BillMast.ItRef_F.Amount = BillMastModel.BillMast.ItRef_F.Amount;
                            BillMast.ItRef_F.StockBookId = " ";
                            BillMast.ItRef_F.Remark = " ";
                            BillMast.ItRef_F.Dt = DateTime.UtcNow;
                            BillMast.ItRef_F.ItRefMastId = " ";
                            BillMast.ItRef_F.TunitId = " ";
                            BillMast.ItRef_F.RackId = " ";
                            BillMast.ItRef_F.DisRate = 0.00M;
                            BillMast.ItRef_F.Discount = 0.00M;
                            BillMast.ItRef_F.TaxRate = 0.00M;
                            BillMast.ItRef_F.Tax = 0.00M;
                            BillMast.ItRef_F.BillMastId = BillMastModel.BillMast.BillMastId;
                            BillMast.ItRef_F.EntryRefId = null;
                            BillMast.ItRef_F.EntryAmount = 0.00M;
                            BillMast.ItRef_F.EntryTQty = " ";
                            BillMast.ItRef_F.EntryMQty = " ";
                            BillMast.ItRef_F.BasicQty = 0.0000M;
                            BillMast.ItRef_F.BasicMQty = 0.0000M;
                            BillMast.ItRef_F.BasicTQty = 0.0000M;
                            BillMast.ItRef_F.ItAcmastId = null;
                            BillMast.ItRef_F.ItAcSubId = null;
                            BillMast.ItRef_F.VatClassId = null;
                            BillMast.ItRef_F.SRate = 0;
                            BillMast.ItRef_F.SAmount = 0.00M;
                            // MemNo is still empty here, so NewRackId is stored empty.
                            BillMast.ItRef_F.NewRackId = MemNo;
                            BillMast.ItRef_F.SDRate = 0.00M;
                            BillMast.ItRef_F.SDAmount = 0.00M;
                            BillMast.ItRef_F.EDRate = 0.00M;
                            BillMast.ItRef_F.EDAmount = 0.00M;
                            BillMast.ItRef_F.CESSRate = 0.00M;
                            BillMast.ItRef_F.CESSAmt = 0.00M;
                            BillMast.ItRef_F.OtherAmt = 0.00M;
                            BillMast.ItRef_F.StdRate = 0.00M;
                            BillMast.ItRef_F.CGST = 0.00M;
                            BillMast.ItRef_F.SGST = 0.00M;
                            BillMast.ItRef_F.SGSTAMT = 0.00M;
                            BillMast.ItRef_F.CGSTAMT = 0.00M;
                            BillMast.ItRef_F.DRC = 0.00M;
                            BillMast.ItRef_F.extOrderItemId = null;
                            // The AMC period from the request is kept; GetBillMastById orders by
                            // its end date, and the edit branch builds the trade code from both
                            // years.
                            BillMast.ItRef_F.AmcStartDt = BillMastModel.BillMast.ItRef_F.AmcStartDt;
                            BillMast.ItRef_F.AmcEndDt = BillMastModel.BillMast.ItRef_F.AmcEndDt;
                            BillMast.ItRef_F.T = 0;


                            // Payment-mode row keyed like the others; its pay code is what
                            // UpdateBillMast later reads to pick the voucher type and the bank or
                            // cash account.
                            BillMast.BillPayMode.BillPayModeID = BillMastModel.BillMast.BillMastId + "_1";
                            BillMast.BillPayMode.R = 0;
                            BillMast.BillPayMode.SlNo = 0;
                            BillMast.BillPayMode.LocID = BillMastModel.loginModel.ActivePhId;
                            BillMast.BillPayMode.EDt = DateTime.Now;
                            BillMast.BillPayMode.phid = BillMastModel.loginModel.ActivePhId;
                            BillMast.BillPayMode.TNo = transNumber;
                            BillMast.BillPayMode.BillMastId = BillMastModel.BillMast.BillMastId;
                            // Account and account head are both the plan setting's account.
                            BillMast.BillPayMode.AcMastId = MemShipAcNoSetting.AcmastID;
                            BillMast.BillPayMode.AcSubId = BillMastModel.BillMast.AcSubId;
                            BillMast.BillPayMode.AcHeadId = MemShipAcNoSetting.AcmastID;
                            BillMast.BillPayMode.PayCode = BillMastModel.BillMast.BillPayMode.PayCode;
                            // Cash payments (code C) store NA as the service id; other codes keep
                            // whatever the mapper copied.
                            BillMast.BillPayMode.ServTrmastID = BillMastModel.BillMast.BillPayMode.PayCode == "C" ? "NA" : BillMast.BillPayMode.ServTrmastID;
                            BillMast.BillPayMode.Amount = BillMastModel.BillMast.ItRef_F.Amount;
                            BillMast.BillPayMode.T = 0;


                            // The narration row is filled only when the request carried one.
                            if (BillMast.NarrationX != null)
                            {
                                BillMast.NarrationX.NarrationId = BillMast.BillMastId + "_1";
                                BillMast.NarrationX.SlNo = 0;
                                // A null narration is stored as an empty string.
                                BillMast.NarrationX.Narration = BillMastModel.BillMast.NarrationX.Narration == null ? string.Empty : BillMastModel.BillMast.NarrationX.Narration;
                                BillMast.NarrationX.BillMastId = BillMast.BillMastId;
                                BillMast.NarrationX.T = 0;
                                BillMast.NarrationX.R = 0;
                                BillMast.NarrationX.BID = null;
                                // Narration location fields copy the header's, which hold the
                                // active location id.
                                BillMast.NarrationX.LocId = BillMast.LocId;
                                BillMast.NarrationX.EDT = DateTime.UtcNow;
                                BillMast.NarrationX.MandiMastId = null;
                                BillMast.NarrationX.phid = BillMast.phid;
                                BillMast.NarrationX.NarrationK = "";
                                BillMast.NarrationX.Tno = transNumber;
                            }

                            // Adding the header with its child navigation objects inserts all of
                            // them; Complete saves them within the open transaction, and the
                            // commit that follows makes them permanent.
                            BillMastUnitOfWork.BillMast.Add(BillMast);
                            BillMastUnitOfWork.Complete();
                            DbTransaction.Commit();
                            // Set only after the commit has succeeded.
                            response.IsValid = true;
                            response.Id = BillMast.BillMastId;
                            return response;
                        }
                    });

                }
                catch (Exception ex)
                {
                    // Failures from mapping or saving are reported here; IsValid is not set to
                    // true and Id is not set.
                    response.ErrorModel.Exceptions["ErrorMessage"] = ex.Message;


                }

            }
            else
            {
                // Edit branch: taken for any EntryEnum other than Insert.
                try
                {
                    // Loads the bill with all its children; Single throws when no bill or more
                    // than one matches, which the catch reports.
                    var BillMast = BillMastUnitOfWork.BillMast.GetAsQuery(i => i.BillMastId == BillMastModel.BillMast.BillMastId)

                   .Include(i => i.ItRef_F)
                   .Include(i => i.voucher)
                   .Include(i => i.NarrationX)
                   .Include(i => i.BillAdd)
                   .Include(i => i.BillPayMode)
                    .Single();

                    // T carries the review status set by the caller; the listing methods select T
                    // == -1 as pending approval and T == 1 as rejected.
                    BillMast.T = BillMastModel.BillMast.T;
                    BillMast.AcSubId = BillMastModel.BillMast.AcSubId;
                    // The bill must already have a narration row; a bill without one makes this
                    // line throw.
                    BillMast.NarrationX.Narration = BillMastModel.BillMast.NarrationX.Narration;
                    BillMast.Shift = BillMastModel.BillMast.Shift;

                    BillMast.BillAdd.StockAge = BillMastModel.BillMast.BillAdd.StockAge;
                    // This first save writes the edited fields before the trade code is computed;
                    // no transaction surrounds it, so a later failure leaves these changes saved.
                    BillMastUnitOfWork.BillMast.Update(BillMast);
                    BillMastUnitOfWork.Complete();

                    // Member account named by the bill's sub-account; its DesignationId selects
                    // the plan setting and its parent supplies a prefix.
                    var acMast = AcMastRepository.GetAsQuery(i => i.AcMastId == BillMast.AcSubId).Single();

                    // ActionCode 1 is passed here regardless of the bill's shift.
                    Membership.ViewModel.Models.MemShipAcNoSetting MemShipAcNoSetting = await GetMemShipAcNoSetting(acMast.DesignationId, userModel.SDID, 1);
                    // Parent of the member account, whose prefix goes into the trade code when the
                    // period form is not used.
                    var parAcMast = AcMastRepository.GetAsQuery(i => i.AcMastId == acMast.AcParentId).Single();

                    // The trade code format depends on the tenant id and the plan's PfixType. With
                    // tenant 2 and PfixType 2, member prefix AB, AMC years Y1 and Y2 and voucher
                    // number 15, the code is SSR/AB/Y1-Y2/15.
                    if (userModel.SDID == "2")
                    {
                        if (MemShipAcNoSetting.PfixType == 2)
                        {
                            // Reading both AMC dates through Value requires them to be set; a null
                            // date throws and the catch reports it.
                            BillMast.ItRef_F.TradeCode = "SSR/" + acMast.Pfix + "/" + BillMast.ItRef_F.AmcStartDt.Value.Year + "-" + BillMast.ItRef_F.AmcEndDt.Value.Year + "/" + acMast.Vcno;
                        }
                        else
                        {
                            // Any other PfixType for tenant 2 uses the parent prefix instead of
                            // the period, giving SSR/AB/<parent prefix>/15.
                            BillMast.ItRef_F.TradeCode = "SSR/" + acMast.Pfix +
                                "/" + parAcMast.Pfix + "/" + acMast.Vcno;
                        }
                    }
                    else if (userModel.SDID == "1")
                    {
                        if (MemShipAcNoSetting.PfixType == 2)
                        {
                            // With AMC years Y1 and Y2 and voucher number 15 this gives
                            // KRMSO/Y1-Y2/15.
                            BillMast.ItRef_F.TradeCode = "KRMSO/" + BillMast.ItRef_F.AmcStartDt.Value.Year + "-" + BillMast.ItRef_F.AmcEndDt.Value.Year + "/" + acMast.Vcno;
                        }
                        else
                        {
                            // Without the period form this gives KRMSO/<parent prefix>/15.
                            BillMast.ItRef_F.TradeCode = "KRMSO/" + parAcMast.Pfix + "/" + acMast.Vcno;
                        }
                    }

                    // Second save writes the new trade code.
                    BillMastUnitOfWork.BillMast.Update(BillMast);
                    BillMastUnitOfWork.Complete();
                    response.Id = BillMast.BillMastId;
                    response.IsValid = true;
                }
                catch (Exception ex)
                {
                    // Errors from the load, lookups, trade code build or either save are reported;
                    // a failure after the first save leaves its changes in place.
                    response.ErrorModel.Exceptions["ErrorMessage"] = ex.Message;
                }

            }
            return response;
        }
        /// <summary>
        /// Posts the accounting vouchers for an existing bill with R == 0. With no AcHeadId in the
        /// request it credits the plan amount, the registration charge and, for non-cash bills
        /// outside tenant 2, the OtherAmt to bank, against one debit; with an AcHeadId it credits
        /// the full amount to the plan's reject account instead. All rows are added to the loaded
        /// bill and saved in one transaction.
        /// </summary>
        public async Task<EntryResponse> UpdateBillMast(BillMastModel BillMastModel, UserModel userModel)
        {
            var response = new EntryResponse();

            try
            {
                // Part of the registration amount credited to the voucher head account; set below
                // from the tenant id.
                decimal ExtraCharge;
                Database.Core.Domain.BillMast BillMast = new Database.Core.Domain.BillMast();
                // BillAdd is not loaded here; the loaded vouchers matter because each new voucher
                // id is numbered from the collection's count.
                BillMast = BillMastUnitOfWork.BillMast.GetAsQuery(i => i.BillMastId == BillMastModel.BillMast.BillMastId && i.R == 0)

                   .Include(i => i.ItRef_F)
                   .Include(i => i.voucher)
                   .Include(i => i.NarrationX)
                   .Include(i => i.BillPayMode)
                    .Single();
                // Same configuration read as the insert path, but inside the try, so missing or
                // duplicate codes are reported in the response.
                List<Membership.ViewModel.Models.UserConfigSub> UserConfigSub = GetUserConfigSub();
                List<Membership.ViewModel.Models.LocSec> LocSec = GetLocSec();
                LoginModel loginModel = new LoginModel();
                if (UserConfigSub.Count > 0)
                {
                    loginModel.BankAc = UserConfigSub.Where(i => i.ConfigCode == "PGBA").SingleOrDefault().AnyValue;
                    loginModel.BankAcNo = UserConfigSub.Where(i => i.ConfigCode == "ACN").SingleOrDefault().AnyValue;
                    loginModel.ActivePhId = UserConfigSub.Where(i => i.ConfigCode == "CNL").SingleOrDefault().AnyValue;
                    loginModel.ActiveSecId = UserConfigSub.Where(i => i.ConfigCode == "CNS").SingleOrDefault().AnyValue;
                    loginModel.LocPfix = LocSec.Where(i => i.LocSecId == loginModel.ActivePhId.ToString()).SingleOrDefault().BrPfix;
                    loginModel.SecPfix = LocSec.Where(i => i.LocSecId == loginModel.ActiveSecId.ToString()).SingleOrDefault().BrPfix;
                }
                // Account head whose VoAcmastID receives the registration charge credit.
                var acHead = SPService.getAcHead();
                DateTime serverDt = DateTime.UtcNow;
                // One transaction number shared by every voucher and by the narration row touched
                // in this call.
                string transNumber = SPService.GetTransNo(DateTime.Today);
                // The voucher type is chosen from the pay code stored on the bill, not from the
                // request.
                var AllMast = GetAllMastById(BillMast.BillPayMode.PayCode);
                // Plan setting for the bill's item and stored shift; its Amount and RegAmount fix
                // every voucher amount below.
                Membership.ViewModel.Models.MemShipAcNoSetting MemShipAcNoSetting = await GetMemShipAcNoSetting(BillMast.ItRef_F.ITMastId, userModel.SDID, BillMast.Shift);
                var acMast = GetAcmastDet(MemShipAcNoSetting.AcmastID);

                // Tenant 2 credits the whole RegAmount to the voucher head. Other tenants subtract
                // the request's OtherAmt, which is credited separately to the bank: RegAmount 100
                // and OtherAmt 30 give ExtraCharge 70.
                if (userModel.SDID == "2")
                {
                    ExtraCharge = MemShipAcNoSetting.RegAmount;
                }
                else
                {
                    ExtraCharge = (MemShipAcNoSetting.RegAmount - Convert.ToDecimal(BillMastModel.BillMast.ItRef_F.OtherAmt));
                }

                var result = context.Database.CreateExecutionStrategy().Execute(() =>
                {
                    using (var Transaction = context.Database.BeginTransaction())
                    {
                        // Underlying transaction, committed after the save below.
                        var DbTransaction = context.Database.CurrentTransaction.GetDbTransaction();

                        // No account head in the request selects the regular receipt. With Amount
                        // 1000, RegAmount 100 and OtherAmt 30 on a non-cash bill outside tenant 2,
                        // the credits are 1000, 70 and 30 against one debit of 1100.
                        if (string.IsNullOrEmpty(BillMastModel.BillMast.AcHeadId))
                        {
                            // First credit: the plan amount to the plan account for the member's
                            // sub-account. Its id is fixed at BillMastId plus "_1", unlike the
                            // later rows, which count the collection.
                            BillMast.voucher.Add(new Database.Core.Domain.voucher
                            {
                                VoucherId = BillMast.BillMastId + "_1",
                                AcSubId = BillMast.AcSubId,
                                BillMastId = BillMast.BillMastId,
                                SLNo = 0,
                                Dt = serverDt.Date,
                                Tm = serverDt,
                                VcTypeSubId = AllMast.AllMastId,
                                VoTrTypeId = "#SHRECEIPT",
                                PrefixId = "#TO",
                                Dr = 0.00M,
                                Cr = MemShipAcNoSetting.Amount,
                                amt = MemShipAcNoSetting.Amount,
                                Pt = 0,
                                PtDrCr = 0,
                                PtPreFix = 0,
                                PtSubAc = 0,
                                DescAcMastId = " ",
                                descAcSubId = " ",
                                LocId = BillMast.LocId,
                                SecId = BillMast.SecId,
                                VatClassId = " ",
                                R = 0,
                                T = 0,
                                BId = " ",
                                HasChild = 0,
                                VcTypeId = "#7",
                                EDt = DateTime.Now,
                                remark = " ",
                                flag = 0,
                                MandiMastId = " ",
                                phid = BillMast.phid,
                                CqLeafNo = " ",
                                VoMastId = " ",
                                CCTrId = " ",
                                CCMastID = " ",
                                Tno = transNumber,
                                SplitFlag = 0,
                                CGST = 0.00M,
                                SGST = 0.00M,
                                CGSTAMT = 0.00M,
                                SGSTAMT = 0.00M,
                                FilterList = " ",
                                AcHeadId = MemShipAcNoSetting.AcmastID,

                                AcMastId = MemShipAcNoSetting.AcmastID,
                            });

                            // Debit of plan plus registration amount to the configured bank
                            // account, or to #C for cash. The id uses the count before this row is
                            // added, so after one voucher it ends in "_2".
                            BillMast.voucher.Add(new Database.Core.Domain.voucher
                            {
                                VoucherId = BillMast.BillMastId + "_" + (BillMast.voucher.Count() + 1),
                                AcSubId = null,
                                BillMastId = BillMast.BillMastId,
                                SLNo = 1,
                                Dt = serverDt.Date,
                                Tm = serverDt,
                                VcTypeSubId = AllMast.AllMastId,
                                VoTrTypeId = "#V254",
                                PrefixId = "#BY",
                                Dr = MemShipAcNoSetting.Amount + MemShipAcNoSetting.RegAmount,
                                Cr = 0.00M,
                                amt = MemShipAcNoSetting.Amount + MemShipAcNoSetting.RegAmount,
                                Pt = 0,
                                PtDrCr = 0,
                                PtPreFix = 0,
                                PtSubAc = 0,
                                DescAcMastId = " ",
                                descAcSubId = " ",
                                LocId = BillMast.LocId,
                                SecId = BillMast.SecId,
                                VatClassId = " ",
                                R = 0,
                                BId = " ",
                                HasChild = 0,
                                VcTypeId = "#7",
                                EDt = DateTime.Now,
                                remark = " ",
                                flag = 0,
                                MandiMastId = " ",
                                phid = BillMast.phid,
                                CqLeafNo = " ",
                                VoMastId = " ",
                                CCTrId = " ",
                                CCMastID = " ",
                                Tno = transNumber,
                                SplitFlag = 0,
                                CGST = 0.00M,
                                SGST = 0.00M,
                                CGSTAMT = 0.00M,
                                SGSTAMT = 0.00M,
                                FilterList = " ",
                                T = 0,
                                AcMastId = (BillMast.BillPayMode.PayCode != "C" ? loginModel.BankAc : "#C"),
                            });

                            // Credit of ExtraCharge to the SPService account head, with the plan
                            // account as head; location and section come from current
                            // configuration rather than from the bill.
                            BillMast.voucher.Add(new Database.Core.Domain.voucher
                            {
                                VoucherId = BillMast.BillMastId + "_" + (BillMast.voucher.Count() + 1),
                                AcMastId = acHead.VoAcmastID,
                                AcHeadId = MemShipAcNoSetting.AcmastID,
                                AcSubId = BillMast.AcSubId,
                                BillMastId = BillMast.BillMastId,
                                SLNo = 0,
                                Dt = serverDt.Date,
                                Tm = serverDt,
                                VcTypeSubId = AllMast.AllMastId,
                                VoTrTypeId = "#GENRECEIPT",
                                PrefixId = "#TO",
                                Dr = 0.00M,
                                Cr = ExtraCharge,
                                amt = ExtraCharge,
                                Pt = 0,
                                PtDrCr = 0,
                                PtPreFix = 0,
                                PtSubAc = 0,
                                DescAcMastId = " ",
                                descAcSubId = " ",
                                LocId = loginModel.ActivePhId,
                                SecId = loginModel.ActiveSecId,
                                VatClassId = " ",
                                R = 0,
                                T = 0,
                                BId = " ",
                                HasChild = 0,
                                VcTypeId = "#7",
                                EDt = DateTime.Now,
                                remark = " ",
                                flag = 0,
                                MandiMastId = " ",
                                phid = loginModel.ActivePhId,
                                CqLeafNo = " ",
                                VoMastId = " ",
                                CCTrId = " ",
                                CCMastID = " ",
                                Tno = transNumber,
                                SplitFlag = 0,
                                CGST = 0.00M,
                                SGST = 0.00M,
                                CGSTAMT = 0.00M,
                                SGSTAMT = 0.00M,
                                FilterList = " ",
                            });

                            // Outside tenant 2 and for non-cash bills, OtherAmt is credited to the
                            // bank account; with the numbers above this is the 30 that brings the
                            // credits to 1100.
                            if(userModel.SDID != "2" && BillMast.BillPayMode.PayCode != "C")
                            {
                                BillMast.voucher.Add(new Database.Core.Domain.voucher
                                {
                                    VoucherId = BillMast.BillMastId + "_" + (BillMast.voucher.Count() + 1),
                                    AcMastId = loginModel.BankAc ,
                                    AcSubId = BillMast.AcSubId,
                                    BillMastId = BillMast.BillMastId,
                                    SLNo = 0,
                                    Dt = serverDt.Date,
                                    Tm = serverDt,
                                    VcTypeSubId = AllMast.AllMastId,
                                    VoTrTypeId = "#GENRECEIPT",
                                    PrefixId = "#TO",
                                    AcHeadId = MemShipAcNoSetting.AcmastID,
                                    Dr = 0.00M,
                                    Cr = Convert.ToDecimal(BillMastModel.BillMast.ItRef_F.OtherAmt),
                                    amt = Convert.ToDecimal(BillMastModel.BillMast.ItRef_F.OtherAmt),
                                    Pt = 0,
                                    PtDrCr = 0,
                                    PtPreFix = 0,
                                    PtSubAc = 0,
                                    DescAcMastId = " ",
                                    descAcSubId = " ",
                                    LocId = loginModel.ActivePhId,
                                    SecId = loginModel.ActiveSecId,
                                    VatClassId = " ",
                                    R = 0,
                                    T = 0,
                                    BId = " ",
                                    HasChild = 0,
                                    VcTypeId = "#7",
                                    EDt = DateTime.Now,
                                    remark = " ",
                                    flag = 0,
                                    MandiMastId = " ",
                                    phid = loginModel.ActivePhId,
                                    CqLeafNo = " ",
                                    VoMastId = " ",
                                    CCTrId = " ",
                                    CCMastID = " ",
                                    Tno = transNumber,
                                    SplitFlag = 0,
                                    CGST = 0.00M,
                                    SGST = 0.00M,
                                    CGSTAMT = 0.00M,
                                    SGSTAMT = 0.00M,
                                    FilterList = " ",

                                });
                            }
                        }

                        // With an account head in the request, only its presence matters: the full
                        // plan plus registration amount is credited to the plan's reject account,
                        // and the matching debit goes to bank or cash as in the regular path.
                        if (!string.IsNullOrEmpty(BillMastModel.BillMast.AcHeadId))
                        {
                            BillMast.voucher.Add(new Database.Core.Domain.voucher
                            {
                                VoucherId = BillMast.BillMastId + "_" + (BillMast.voucher.Count() + 1),
                                AcSubId = BillMast.AcSubId,
                                BillMastId = BillMast.BillMastId,
                                SLNo = 0,
                                Dt = serverDt.Date,
                                Tm = serverDt,
                                VcTypeSubId = AllMast.AllMastId,
                                VoTrTypeId = "#SHRECEIPT",
                                PrefixId = "#TO",
                                Dr = 0.00M,
                                Cr = MemShipAcNoSetting.Amount + MemShipAcNoSetting.RegAmount,
                                amt = MemShipAcNoSetting.Amount + MemShipAcNoSetting.RegAmount,
                                Pt = 0,
                                PtDrCr = 0,
                                PtPreFix = 0,
                                PtSubAc = 0,
                                DescAcMastId = " ",
                                descAcSubId = " ",
                                LocId = BillMast.LocId,
                                SecId = BillMast.SecId,
                                VatClassId = " ",
                                R = 0,
                                T = 0,
                                BId = " ",
                                HasChild = 0,
                                VcTypeId = "#7",
                                EDt = DateTime.Now,
                                remark = " ",
                                flag = 0,
                                MandiMastId = " ",
                                phid = BillMast.phid,
                                CqLeafNo = " ",
                                VoMastId = " ",
                                CCTrId = " ",
                                CCMastID = " ",
                                Tno = transNumber,
                                SplitFlag = 0,
                                CGST = 0.00M,
                                SGST = 0.00M,
                                CGSTAMT = 0.00M,
                                SGSTAMT = 0.00M,
                                FilterList = " ",
                                AcHeadId = null,
                                AcMastId = MemShipAcNoSetting.RejectAcmastID,
                            });

                            // Debit row matching the regular path's bank or cash debit, for the
                            // same total.
                            BillMast.voucher.Add(new Database.Core.Domain.voucher
                            {
                                VoucherId = BillMast.BillMastId + "_" + (BillMast.voucher.Count() + 1),
                                AcSubId = null,
                                BillMastId = BillMast.BillMastId,
                                SLNo = 1,
                                Dt = serverDt.Date,
                                Tm = serverDt,
                                VcTypeSubId = AllMast.AllMastId,
                                VoTrTypeId = "#V254",
                                PrefixId = "#BY",
                                Dr = MemShipAcNoSetting.Amount + MemShipAcNoSetting.RegAmount,
                                Cr = 0.00M,
                                amt = MemShipAcNoSetting.Amount + MemShipAcNoSetting.RegAmount,
                                Pt = 0,
                                PtDrCr = 0,
                                PtPreFix = 0,
                                PtSubAc = 0,
                                DescAcMastId = " ",
                                descAcSubId = " ",
                                LocId = BillMast.LocId,
                                SecId = BillMast.SecId,
                                VatClassId = " ",
                                R = 0,
                                BId = " ",
                                HasChild = 0,
                                VcTypeId = "#7",
                                EDt = DateTime.Now,
                                remark = " ",
                                flag = 0,
                                MandiMastId = " ",
                                phid = BillMast.phid,
                                CqLeafNo = " ",
                                VoMastId = " ",
                                CCTrId = " ",
                                CCMastID = " ",
                                Tno = transNumber,
                                SplitFlag = 0,
                                CGST = 0.00M,
                                SGST = 0.00M,
                                CGSTAMT = 0.00M,
                                SGSTAMT = 0.00M,
                                FilterList = " ",
                                T = 0,
                                AcMastId = BillMast.BillPayMode.PayCode != "C" ? loginModel.BankAc : "#C",
                            });
                        }

                        // Same condition as the block above; the OtherAmt credit to the bank
                        // follows the reject pair only for non-cash bills outside tenant 2.
                        if (!string.IsNullOrEmpty(BillMastModel.BillMast.AcHeadId))
                        {
                            if (userModel.SDID != "2" && BillMast.BillPayMode.PayCode != "C")
                            {
                                BillMast.voucher.Add(new Database.Core.Domain.voucher
                                {
                                    VoucherId = BillMast.BillMastId + "_" + (BillMast.voucher.Count() + 1),
                                    AcMastId = loginModel.BankAc,
                                    AcSubId = BillMast.AcSubId,
                                    BillMastId = BillMast.BillMastId,
                                    SLNo = 0,
                                    Dt = serverDt.Date,
                                    Tm = serverDt,
                                    VcTypeSubId = AllMast.AllMastId,
                                    VoTrTypeId = "#GENRECEIPT",
                                    PrefixId = "#TO",
                                    AcHeadId = MemShipAcNoSetting.AcmastID,
                                    Dr = 0.00M,
                                    Cr = Convert.ToDecimal(BillMastModel.BillMast.ItRef_F.OtherAmt),
                                    amt = Convert.ToDecimal(BillMastModel.BillMast.ItRef_F.OtherAmt),
                                    Pt = 0,
                                    PtDrCr = 0,
                                    PtPreFix = 0,
                                    PtSubAc = 0,
                                    DescAcMastId = " ",
                                    descAcSubId = " ",
                                    LocId = loginModel.ActivePhId,
                                    SecId = loginModel.ActiveSecId,
                                    VatClassId = " ",
                                    R = 0,
                                    T = 0,
                                    BId = " ",
                                    HasChild = 0,
                                    VcTypeId = "#7",
                                    EDt = DateTime.Now,
                                    remark = " ",
                                    flag = 0,
                                    MandiMastId = " ",
                                    phid = loginModel.ActivePhId,
                                    CqLeafNo = " ",
                                    VoMastId = " ",
                                    CCTrId = " ",
                                    CCMastID = " ",
                                    Tno = transNumber,
                                    SplitFlag = 0,
                                    CGST = 0.00M,
                                    SGST = 0.00M,
                                    CGSTAMT = 0.00M,
                                    SGSTAMT = 0.00M,
                                    FilterList = " ",
                                });
                            }
                        }
                        // The narration row keeps its text, with null turned into an empty string,
                        // but is re-keyed to the bill and restamped with this call's transaction
                        // number and the current active location.
                        if (BillMast.NarrationX != null)
                        {
                            BillMast.NarrationX.NarrationId = BillMast.BillMastId + "_1";
                            BillMast.NarrationX.SlNo = 0;
                            BillMast.NarrationX.BillMastId = BillMast.BillMastId;
                            BillMast.NarrationX.Narration = BillMast.NarrationX.Narration == null ? string.Empty : BillMast.NarrationX.Narration;
                            BillMast.NarrationX.T = 0;
                            BillMast.NarrationX.R = 0;
                            BillMast.NarrationX.BID = null;
                            BillMast.NarrationX.LocId = loginModel.ActivePhId;
                            BillMast.NarrationX.EDT = DateTime.UtcNow;
                            BillMast.NarrationX.MandiMastId = null;
                            BillMast.NarrationX.phid = loginModel.ActivePhId;
                            BillMast.NarrationX.NarrationK = "";
                            BillMast.NarrationX.Tno = transNumber;
                        }

                        // Update and Complete save the new vouchers and narration changes inside
                        // the transaction, and the commit makes them permanent; if the save
                        // throws, disposing the uncommitted transaction rolls it back.
                        BillMastUnitOfWork.BillMast.Update(BillMast);
                        BillMastUnitOfWork.Complete();
                        DbTransaction.Commit();

                        response.IsValid = true;
                        response.Id = BillMast.BillMastId;

                        return response;
                    }
                });




            }
            catch (Exception ex)
            {
                // Errors from the load, configuration, plan lookup or save are reported without
                // setting IsValid.
                response.ErrorModel.Exceptions["ErrorMessage"] = ex.Message;
            }

            return response;
        }
        /// <summary>
        /// The argument is matched against the bill's AcSubId, so this returns the member's bill
        /// with R == 0 and the latest AMC end date, with its address, item and payment-mode rows,
        /// mapped to the view model. First throws when the member has no such bill.
        /// </summary>
        public async Task<Membership.ViewModel.Models.BillMast> GetBillMastById(string AcMastId)
        {
            Membership.ViewModel.Models.BillMast BillMastModel = new Membership.ViewModel.Models.BillMast(); BillMastModel.EntryEnum = EntryEnum.GetById;
            var BillMast = BillMastUnitOfWork.BillMast.AsNoTracking()
                .Where(i => i.AcSubId == AcMastId && i.R == 0)
                .Include(i => i.ItRef_F)
                .Include(i => i.BillAdd)
                .Include(i => i.BillPayMode)
                .OrderByDescending(a => a.ItRef_F.AmcEndDt)
                .First();

            return Mapper.Map<Membership.ViewModel.Models.BillMast>(BillMast);
        }
        /// <summary>
        /// Returns the bill with this id and R == 0 along with its address, item and payment-mode
        /// rows; First throws when none matches.
        /// </summary>
        public async Task<Membership.ViewModel.Models.BillMast> GetBillMastByBillMastId(string BillMastId)
        {
            Membership.ViewModel.Models.BillMast BillMastModel = new Membership.ViewModel.Models.BillMast(); BillMastModel.EntryEnum = EntryEnum.GetById;
            var BillMast = BillMastUnitOfWork.BillMast.AsNoTracking()
                .Where(i => i.BillMastId == BillMastId && i.R == 0)
                .Include(i => i.ItRef_F)
                .Include(i => i.BillAdd)
                .Include(i => i.BillPayMode)
                .OrderByDescending(a => a.ItRef_F.AmcEndDt)
                .First();

            return Mapper.Map<Membership.ViewModel.Models.BillMast>(BillMast);
        }

        /// <summary>
        /// Returns the first setting matching the item and action code, or null when none matches;
        /// callers pass the bill's shift or 1 as the action code. The catch rethrows the exception
        /// unchanged.
        /// </summary>
        public async Task<Membership.ViewModel.Models.MemShipAcNoSetting> GetMemShipAcNoSetting(string ITMastId,string Sdid, short? ActionCode)
        {
            try
            {
                return MemShipAcNoSettingRepository.GetAsQuery(i => i.ITMastId == ITMastId && i.ActionCode == ActionCode).Select(Plan => new Membership.ViewModel.Models.MemShipAcNoSetting()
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
                    RejectAcmastID = Plan.RejectAcmastID,
                    PfixType = Plan.PfixType,
                }).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public List<Membership.ViewModel.Models.UserConfigSub> GetUserConfigSub()
        {
            // Configuration rows of one fixed config master for the current tenant; PostBillMast
            // and UpdateBillMast pick the bank account, account number, active location and active
            // section from them by ConfigCode.
            return UserConfigSubRepository.GetAsQuery(i => i.ConfigMastId == "#CMS1154" && i.SDID == TenantGetter.sdid).Select(userConfigSub => new Membership.ViewModel.Models.UserConfigSub()
            {
                ConfigMastId = userConfigSub.ConfigMastId,
                ConfigCode = userConfigSub.ConfigCode,
                AnyValue = userConfigSub.AnyValue,


            }).ToList();
        }

        public Membership.ViewModel.Models.AllMast GetAllMastById(string kindId)
        {
            // Maps pay code L to entity #7 and C to #1; any other code gives a null entity id.
            // Only type 2 rows are considered, and the first match is returned, or null.
            string entityId = kindId == "L" ? "#7" : kindId == "C" ? "#1" : null;
            return AllMastRepository.GetAsQuery(i => i.EntityId == entityId && i.type == 2).
                Select(AllMast => new Membership.ViewModel.Models.AllMast()
                {
                    AllMastId = AllMast.AllMastId,
                    NoMastId = AllMast.NoMastId,
                    AllParentId = AllMast.AllParentId,

                }).FirstOrDefault();
        }

        public List<Membership.ViewModel.Models.LocSec> GetLocSec()
        {
            // Every location and section row with its prefix, read without tracking and without a
            // tenant filter; callers pick the prefixes in memory.
            return LocSecRepository.AsNoTracking().Select(LocSec => new Membership.ViewModel.Models.LocSec()
            {
                LocSecId = LocSec.LocSecId,
                BrPfix = LocSec.BrPfix,
                name = LocSec.name,
                SDID = LocSec.SDID,

            }).ToList();
        }

        public Membership.ViewModel.Models.AcMast GetAcmastDet(string AcmastId)
        {
            // Account with this id among those where R and T are both 0, returning only its act,
            // parent and super ids, or null when none matches.
            return AcMastRepository.GetAsQuery(i => i.R == 0 && i.T == 0)
                .Where(AcMast => AcMast.AcMastId == AcmastId)
                .Select(AcMast => new Membership.ViewModel.Models.AcMast()
                {
                    AcActId = AcMast.AcActId,
                    AcParentId = AcMast.AcParentId,
                    AcSuperId = AcMast.AcSuperId

                }).FirstOrDefault();
        }

        /// <summary>
        /// Joins address rows with R and T at 0 to narration rows by bill id and returns the first
        /// whose dispatch party matches, with its stock age and the narration as Remark. Bills
        /// without a narration row drop out of the inner join; null when nothing matches.
        /// </summary>
        public async Task<Membership.ViewModel.Models.BillAdd> GetIdStatus(string PartyMastId)
        {
            return BillAddRepository.GetAsQuery(i =>i.R==0 && i.T == 0)
                .Join(NarrationXRepository.AsNoTracking(), BillAdd => BillAdd.BillMastId, NarrationX => NarrationX.BillMastId, (BillAdd, NarrationX) => new { BillAdd, NarrationX })
                   .Where(h =>h.BillAdd.DispPartyMastID == PartyMastId)
                
                   .Select(h => new Membership.ViewModel.Models.BillAdd
                   {
                       DispPartyMastID = h.BillAdd.DispPartyMastID,
                       StockAge = h.BillAdd.StockAge,
                       Remark = h.NarrationX.Narration,
                    
                   }).FirstOrDefault();
        }

        /// <summary>
        /// Bills awaiting approval (R == 0, T == -1) joined to their member through the dispatch
        /// party id and shaped for a grid with a yellow row marker. The query is returned
        /// unexecuted, so it runs when the caller enumerates it, and the plan name comes from a
        /// subquery on ITMast.
        /// </summary>
        public async Task<IQueryable<MemListGrid>> GetApprovalPendingList()
        {
            return BillMastUnitOfWork.BillMast.AsNoTracking().Where(i => i.R == 0 && i.T == -1)
            .Join(PartyMastRepository.AsNoTracking(), bill => bill.BillAdd.DispPartyMastID, party => party.PartyMastId, (bill, party) => new { bill, party })
            .Select(h => new MemListGrid
            {
                PartyMastId = h.party.PartyMastId,
                PlanDetails = h.bill.ItRef_F.TradeCode,
                AccountNo = h.party.PartyNo,
                AccNames = h.party.Name,
                Background = "row-yellow",
                Name = h.party.Name, Add1 = h.party.Add1, Add2 = h.party.Add2, MobileNo = h.party.MobileNo, Email = h.party.Email,
                Pname = h.party.Pname, Prelation = h.party.Prelation, Sex = h.party.sex, Post = h.party.post, PinCode = h.party.PinCode,
                AadharIdNo = h.party.PartyExtra.AadharIdNo, AreaId = h.party.AreaId, BillMastId = h.bill.BillMastId, AcMastId = h.bill.AcSubId,
                ItMastId = h.bill.ItRef_F.ITMastId, MemberPlan = context.ITMast.Where(i => i.ITMastId == h.bill.ItRef_F.ITMastId).Select(i => i.ItName).FirstOrDefault(),
            });
        }

        /// <summary>
        /// Rejected bills (R == 0, T == 1) joined to their member the same way, with the bill's
        /// narration filling both AccNames and narration. Like the pending list, the query runs
        /// only when the caller enumerates it.
        /// </summary>
        public async Task<IQueryable<RejectMemList>> GetRejectMemList()
        {
            return BillMastUnitOfWork.BillMast.AsNoTracking().Where(i => i.R == 0 && i.T == 1)
                .Join(PartyMastRepository.AsNoTracking(), bill => bill.BillAdd.DispPartyMastID, party => party.PartyMastId, (bill, party) => new { bill, party }).
                Select(j => new RejectMemList()
                {
                    PartyMastId = j.party.PartyMastId,
                    PlanDetails = j.bill.ItRef_F.TradeCode,
                    AccNames = j.bill.NarrationX.Narration,
                    disppartymastid = j.party.PartyMastId, partyno = j.party.PartyNo, NAme = j.party.Name, dt = j.bill.Dt, billno = j.bill.BillNo, totcr = j.bill.TotCr,
                    narration = j.bill.NarrationX.Narration, AadharIdno = j.party.PartyExtra.AadharIdNo, Email = j.party.Email, Mobileno = j.party.MobileNo,
                    Plan = context.ITMast.Where(i => i.ITMastId == j.bill.ItRef_F.ITMastId).Select(i => i.ItName).FirstOrDefault(),
                });
        }
    }
}
