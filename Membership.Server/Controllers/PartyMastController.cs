/*
 * Handles member (party) registration, bills, ID cards, mails and the member grids. Most actions
 * forward to IPartyMastService or IBillMastServices, but PostOrderMast and GetTradeItConfigById
 * read the database context directly. Grid actions turn the service's query into a DataResult with
 * GridQuery.ToDataResult, and ParseDate unescapes date parameters once more before parsing them.
 * The injected UserModel supplies the tenant id and the terms text, and goes to the services on
 * writes.
 */
using System.Globalization;
using Base.ViewModel.Entry;
using Database.Data;
using Membership.Service.BillMastServices;
using Membership.Service.PartyMastServices;
using Membership.ViewModel;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Membership.Server.Controllers
{
    /// <summary>
    /// [Authorize] is lifted per action by [AllowAnonymous], so registration, billing and lookup
    /// calls work while signed out. Most grids, the reject mail and AddLoginModel need sign-in.
    /// </summary>
    [Authorize]
    [Route("api/PartyMast/[action]")]
    public class PartyMastController : ControllerBase
    {
        private readonly IPartyMastService partyMastService;
        private readonly IBillMastServices billMastServices;
        private readonly AcsampleDbContext context;
        private readonly UserModel userModel;

        public PartyMastController(IPartyMastService partyMastService, IBillMastServices billMastServices, AcsampleDbContext context, UserModel userModel)
        {
            this.partyMastService = partyMastService;
            this.billMastServices = billMastServices;
            this.context = context;
            this.userModel = userModel;
        }

        [AllowAnonymous]
        [HttpPost]
        public async Task<PartyMastModel> PostPartyMast([FromBody] PartyMastModel model) => await partyMastService.PostPartyMast(model, userModel);

        [AllowAnonymous]
        [HttpPost]
        public async Task<EntryResponse> PostBillMast([FromBody] BillMastModel model) => await billMastServices.PostBillMast(model, userModel);

        [AllowAnonymous]
        [HttpPost]
        public async Task<EntryResponse> UpdateBillMast([FromBody] BillMastModel model) => await billMastServices.UpdateBillMast(model, userModel);

        [HttpPost]
        public async Task<EntryResponse> PostPartyMastByUser([FromBody] PartyMastModel model) => await partyMastService.PostPartyMastByUser(model, userModel);

        // UIServices.UpdateOrderId: stores the payment order id (partyMast.ExtCode) on the party.
        [HttpPost]
        public async Task<EntryResponse> PostOrderMast([FromBody] PartyMastModel model)
        {
            // FindAsync loads the tracked party by primary key. Only ExtCode is copied from the
            // body, and SaveChangesAsync writes that one change, so any other fields in the posted
            // model are ignored.
            var party = await context.Set<Database.Core.Domain.PartyMast>().FindAsync(model.partyMast.PartyMastId);
            party.ExtCode = model.partyMast.ExtCode;
            await context.SaveChangesAsync();
            return new EntryResponse { IsValid = true, Id = party.PartyMastId };
        }

        /// <summary>
        /// Both mail actions pass the request host (name and port) to the service along with the
        /// recipient data.
        /// </summary>
        [AllowAnonymous]
        [HttpPost]
        public async Task<EntryResponse> SendMailToGetIdCard([FromBody] PartyMastModel model) => await partyMastService.SendMailToGetIdCard(model, userModel, Request.Host.Value);

        [HttpGet("{Email}/{Reason}")]
        public async Task<EntryResponse> SendRejectMail(string Email, string Reason) => await partyMastService.SendRejectMail(Email, Reason, userModel, Request.Host.Value);

        [HttpPost]
        public async Task<EntryResponse> AddLoginModel([FromBody] LoginModel model) => await partyMastService.AddLoginModel(model);

        [AllowAnonymous]
        [HttpGet("{Id}")]
        public async Task<PartyMastModel> GetPartyMastById(string Id) => await partyMastService.GetPartyMastById(Id);

        [AllowAnonymous]
        [HttpGet("{Id}")]
        public async Task<PartyMastModel> GetPartyMastByPartymastId(string Id) => await partyMastService.GetPartyMastByPartymastId(Id);

        [AllowAnonymous]
        [HttpGet("{Id}")]
        public async Task<BillMast> GetBillMastById(string Id) => await billMastServices.GetBillMastById(Id);

        /// <summary>
        /// PartyMastId is optional in the route; when it is left out, the service receives null.
        /// </summary>
        [AllowAnonymous]
        [HttpGet("{PartyMastId?}")]
        public async Task<BillAdd> GetIdStatus(string PartyMastId) => await billMastServices.GetIdStatus(PartyMastId);

        [AllowAnonymous]
        [HttpGet("{Id}")]
        public async Task<BillMast> GetBillMastByBillMastId(string Id) => await billMastServices.GetBillMastByBillMastId(Id);

        /// <summary>
        /// AdharNo is optional, so a lookup by mobile number alone reaches the service with a null
        /// AdharNo.
        /// </summary>
        [AllowAnonymous]
        [HttpGet("{MobileNo}/{AdharNo?}")]
        public async Task<PartyModel> GetPartyMastByNo(string MobileNo, string AdharNo) => await partyMastService.GetPartyMastByNo(MobileNo, AdharNo);

        [AllowAnonymous]
        [HttpGet("{Id}")]
        public async Task<PartyMast> GetIdCardDet(string Id) => await partyMastService.GetIdCardDet(Id);

        // The client escapes the dates twice (yyyy%2FMM%2Fdd after the first decoding).
        [HttpGet]
        public async Task<DataResult<MemListGrid>> GetMemListGridByAsOnDate(string ToDate) =>
            (await partyMastService.GetMemListGridByAsOnDate(ParseDate(ToDate))).ToDataResult(Request.Query);

        /// <summary>
        /// Each grid action gets an IQueryable from a service, and ToDataResult applies $filter and
        /// $orderby, counts the rows, then applies $skip and $top. For example, 45 matching rows
        /// with $skip=20 and $top=10 give Count 45 and rows 21 to 30.
        /// </summary>
        [HttpGet]
        public async Task<DataResult<MemListGrid>> GetMemListGrid() => (await partyMastService.GetMemListGrid()).ToDataResult(Request.Query);

        /// <summary>
        /// Only the page of rows is returned here: the total Count that ToDataResult computes is
        /// dropped, so the client gets a plain list.
        /// </summary>
        [HttpGet]
        public async Task<List<RejectMemList>> GetRejectMemList() => (await billMastServices.GetRejectMemList()).ToDataResult(Request.Query).Value.ToList();

        /// <summary>
        /// Both bounds go through ParseDate, so a missing or unparsable FromDt or ToDt throws and
        /// the request fails; Message is passed through as it is.
        /// </summary>
        [HttpGet]
        public async Task<DataResult<MemListGrid>> GetMemExpiryList(string FromDt, string ToDt, string Message) =>
            (await partyMastService.GetMemExpiryList(ParseDate(FromDt), ParseDate(ToDt), Message)).ToDataResult(Request.Query);

        [AllowAnonymous]
        [HttpGet("{OccupationId}")]
        public async Task<DataResult<MemListGrid>> GetMemListGridByOcc(string OccupationId) => (await partyMastService.GetMemListGridByOcc(OccupationId)).ToDataResult(Request.Query);

        /// <summary>
        /// The district, taluk and area ids come from the query string, and any of them may be
        /// absent (null); the service decides how nulls narrow the list.
        /// </summary>
        [HttpGet]
        public async Task<DataResult<MemListGrid>> MemAreaListGrid(string DistrictId, string TalukId, string AreaId) =>
            (await partyMastService.MemAreaListGrid(DistrictId, TalukId, AreaId)).ToDataResult(Request.Query);

        [HttpGet]
        // The Payment Failed List shows registrations whose online payment failed (orders with PaymentStatus 1), as the dashboard's
        // unsuccessful grid does; GetMemberFailedListGrid matches vouchers' AcHeadId (the plan account) to member accounts, so it lists every member.
        public async Task<DataResult<MemListGrid>> GetMemberFailedListGrid() => (await partyMastService.GetMemFailedListGridTopList()).ToDataResult(Request.Query);

        [HttpGet]
        public async Task<DataResult<MemListGrid>> GetMemListGridTopList() => (await partyMastService.GetMemListGridTopList()).ToDataResult(Request.Query);

        /// <summary>
        /// Calls the same service method as GetMemberFailedListGrid, so the two URLs return the
        /// same rows.
        /// </summary>
        [HttpGet]
        public async Task<DataResult<MemListGrid>> GetMemFailedListGridTopList() => (await partyMastService.GetMemFailedListGridTopList()).ToDataResult(Request.Query);

        [HttpGet]
        public async Task<DataResult<MemListGrid>> GetMemPendingListGrid() => (await partyMastService.GetMemPendingListGrid()).ToDataResult(Request.Query);

        /// <summary>
        /// Pending approvals come from the bill service rather than the party service, but they are
        /// shaped as MemListGrid rows like the other grids.
        /// </summary>
        [HttpGet]
        public async Task<DataResult<MemListGrid>> GetApprovalPendingList() => (await billMastServices.GetApprovalPendingList()).ToDataResult(Request.Query);

        /// <summary>
        /// Makes the same service call as GetPartyMastByPartymastId, but this route requires
        /// sign-in.
        /// </summary>
        [HttpGet("{Id}")]
        public async Task<PartyMastModel> GetPartyNoById(string Id) => await partyMastService.GetPartyMastByPartymastId(Id);

        /// <summary>
        /// GetLocSec and GetMuttGotraById call synchronous service methods and return their lists
        /// directly.
        /// </summary>
        [HttpGet]
        public List<LocSec> GetLocSec() => partyMastService.GetLocSec();

        /// <summary>
        /// ActionCode is an optional last segment; when it is left out, the short keeps its default
        /// of 0.
        /// </summary>
        [AllowAnonymous]
        [HttpGet("{ITMastId}/{Sdid}/{ActionCode?}")]
        public async Task<MemShipAcNoSetting> GetMemShipAcNoSetting(string ITMastId, string Sdid, short ActionCode) => await partyMastService.GetMemShipAcNoSetting(ITMastId, Sdid, ActionCode);

        [AllowAnonymous]
        [HttpGet("{Sdid}/{ActionCode}")]
        public async Task<List<MemShipAcNoSetting>> GetMemShipAcNoSettingList(string Sdid, short ActionCode) => await partyMastService.GetMemShipAcNoSettingList(Sdid, ActionCode);

        [AllowAnonymous]
        [HttpGet("{EntityId}")]
        public List<AllMast> GetMuttGotraById(string EntityId) => partyMastService.GetMuttGotraById(EntityId);

        // The account a plan (ITMast) posts to, from TradeItConfig.
        [HttpGet("{Id}")]
        public AcMast GetTradeItConfigById(string Id) =>
            context.Set<Database.Core.Domain.TradeItConfig>().Where(i => i.ITMastId == Id).Select(i => new AcMast { AcMastId = i.AcMastId }).FirstOrDefault();

        // [0] the tenant id, [1] the terms and conditions text.
        [AllowAnonymous]
        [HttpGet]
        public List<string> GetSdid() => new List<string> { userModel.SDID, userModel.Remarks };

        /// <summary>
        /// This public variant passes null for AcMastId, while GetIdInf below passes the route's
        /// value; both are keyed on the mobile number.
        /// </summary>
        [AllowAnonymous]
        [HttpGet("{MobileNo}")]
        public async Task<List<MemIdModel>> GetIdInfPublic(string MobileNo) => await partyMastService.GetIdInf(MobileNo, null);

        [AllowAnonymous]
        [HttpGet("{MobileNo}/{AcMastId}")]
        public async Task<List<MemIdModel>> GetIdInf(string MobileNo, string AcMastId) => await partyMastService.GetIdInf(MobileNo, AcMastId);

        [AllowAnonymous]
        [HttpGet("{MobileNo}")]
        public async Task<PartyAll> GetPartyInf(string MobileNo) => await partyMastService.GetPartyInf(MobileNo);

        [AllowAnonymous]
        [HttpGet]
        public async Task<IEnumerable<AllMast>> GetValayaList() => await partyMastService.GetValayaList();

        /// <summary>
        /// ASP.NET Core decodes the query string once, and UnescapeDataString removes the second
        /// layer, turning yyyy%2FMM%2Fdd into yyyy/MM/dd. The invariant culture keeps the parse
        /// independent of the server's regional settings.
        /// </summary>
        private static DateTime ParseDate(string date) => DateTime.Parse(Uri.UnescapeDataString(date), CultureInfo.InvariantCulture);
    }
}
