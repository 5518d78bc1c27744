/*
 * Exposes membership account (AcMast) operations and the lookup lists of the registration form as
 * JSON endpoints. Nearly every action forwards to IAcMastService; the fee lookup instead reads the
 * plan setting through IPartyMastService. The class-level [Authorize] is lifted by
 * [AllowAnonymous] on most actions, so only UpdatePending, GetAcmast and GetAcmastRecord need a
 * signed-in user. Writes and the fee lookup take the tenant id and user data from the injected
 * UserModel, not from the request.
 */
using Base.ViewModel.Entry;
using Membership.Service.AcMastServices;
using Membership.Service.PartyMastServices;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Membership.Server.Controllers
{
    /// <summary>
    /// Routes are "api/AcMast/" plus the action name, so actions that share a template such as
    /// "{Id}" stay distinct, e.g. GET api/AcMast/GetStateList/{CountryId}.
    /// </summary>
    [Authorize]
    [Route("api/AcMast/[action]")]
    public class AcMastController : ControllerBase
    {
        private readonly IAcMastService acMastService;
        private readonly IPartyMastService partyMastService;
        /// <summary>
        /// Carries the tenant id (SDID) that GetMembershipAmt uses, and is handed to the service on
        /// both writes.
        /// </summary>
        private readonly UserModel userModel;

        public AcMastController(IAcMastService acMastService, IPartyMastService partyMastService, UserModel userModel)
        {
            this.acMastService = acMastService;
            this.partyMastService = partyMastService;
            this.userModel = userModel;
        }

        /// <summary>
        /// Creating an account is open to anonymous callers, while UpdatePending below requires
        /// sign-in. Both hand the body and UserModel to the service and return its EntryResponse
        /// unchanged.
        /// </summary>
        [AllowAnonymous]
        [HttpPost]
        public async Task<EntryResponse> PostAcMast([FromBody] AcMastModel model) => await acMastService.PostAcMast(model, userModel);

        [HttpPost]
        public async Task<EntryResponse> UpdatePending([FromBody] AcMastModel model) => await acMastService.UpdatePending(model, userModel);

        /// <summary>
        /// Returns the posted PartyMastNavModel unchanged and does no other work; because the
        /// action name starts in lowercase, its URL segment is "partyMastNavModel".
        /// </summary>
        [AllowAnonymous]
        [HttpPost]
        public PartyMastNavModel partyMastNavModel([FromBody] PartyMastNavModel model) => model;

        [AllowAnonymous]
        [HttpGet]
        public async Task<IEnumerable<ITMast>> GetMemTypes() => await acMastService.GetMemTypes();

        // The fee of a new membership in plan Id: plan amount plus registration amount.
        [AllowAnonymous]
        [HttpGet("{Id}")]
        public async Task<FeeMast> GetMembershipAmt(string Id)
        {
            // Passes the plan id, the tenant's SDID and action code 1 to the setting lookup.
            // TotFee sums the two amounts: for example, Amount 500 and RegAmount 100 give TotFee
            // 600. FeeMastID echoes the requested plan id.
            var setting = await partyMastService.GetMemShipAcNoSetting(Id, userModel.SDID, 1);
            return new FeeMast { FeeMastID = Id, Name = setting.ItmastName, TotFee = setting.Amount + setting.RegAmount, Remark = setting.Remark, SDID = userModel.SDID };
        }

        [AllowAnonymous]
        [HttpGet]
        public async Task<IEnumerable<PLCodeMast>> GetPaymentMode() => await acMastService.GetPaymentMode();

        [AllowAnonymous]
        [HttpGet]
        public async Task<IEnumerable<PLCodeMast>> GetGenderList() => await acMastService.GetGenderList();

        [AllowAnonymous]
        [HttpGet]
        public async Task<IEnumerable<PLCodeMast>> GetPrelationList() => await acMastService.GetPrelationList();

        /// <summary>
        /// GetAcmastDet and GetAcmast call synchronous service methods, so they return plain values
        /// rather than tasks.
        /// </summary>
        [AllowAnonymous]
        [HttpGet("{Id}")]
        public AcMast GetAcmastDet(string Id) => acMastService.GetAcmastDet(Id);

        [HttpGet("{RejectAcmastID}")]
        public List<AcMast> GetAcmast(string RejectAcmastID) => acMastService.GetAcmast(RejectAcmastID);

        [HttpGet("{AcParentid}/{PartymastId}")]
        public async Task<AcMast> GetAcmastRecord(string AcParentid, string PartymastId) => await acMastService.GetAcmastRecord(AcParentid, PartymastId);

        [AllowAnonymous]
        [HttpGet("{AcMastId}")]
        public async Task<IEnumerable<AcMast>> GetAcMastPfixById(string AcMastId) => await acMastService.GetAcMastPfixById(AcMastId);

        [AllowAnonymous]
        [HttpGet("{PartyMastId}")]
        public async Task<List<AcMast>> GetMemPlanDet(string PartyMastId) => await acMastService.GetMemPlanDet(PartyMastId);

        /// <summary>
        /// DownloadMemIdById returns one AcMast and DownloadId returns a list, both keyed on mobile
        /// and Aadhaar number; only the action name tells the identical templates apart.
        /// </summary>
        [AllowAnonymous]
        [HttpGet("{MobileNo}/{AdharNo}")]
        public async Task<AcMast> DownloadMemIdById(string MobileNo, string AdharNo) => await acMastService.DownloadMemIdById(MobileNo, AdharNo);

        [AllowAnonymous]
        [HttpGet("{MobileNo}/{AdharNo}")]
        public async Task<List<AcMast>> DownloadId(string MobileNo, string AdharNo) => await acMastService.DownloadId(MobileNo, AdharNo);

        /// <summary>
        /// This public variant passes a null AcMastId, while GetMemIdData below passes the one
        /// given in the route; both look members up by mobile number.
        /// </summary>
        [AllowAnonymous]
        [HttpGet("{MobileNo}")]
        public async Task<MemberShipView> GetMemIdDataPublic(string MobileNo) => await acMastService.GetMemIdData(MobileNo, null);

        [AllowAnonymous]
        [HttpGet("{MobileNo}/{AcMastId}")]
        public async Task<MemberShipView> GetMemIdData(string MobileNo, string AcMastId) => await acMastService.GetMemIdData(MobileNo, AcMastId);

        /// <summary>
        /// Adds the payment id as a third key beside the mobile and Aadhaar numbers.
        /// </summary>
        [AllowAnonymous]
        [HttpGet("{MobileNo}/{AadharIdNo}/{PaymentId}")]
        public async Task<AcMast> DownloadEndUserMemIdById(string MobileNo, string AadharIdNo, string PaymentId) => await acMastService.DownloadEndUserMemIdById(MobileNo, AadharIdNo, PaymentId);

        [AllowAnonymous]
        [HttpGet]
        public async Task<IEnumerable<AllMast>> GetOccupationList() => await acMastService.GetOccupationList();

        /// <summary>
        /// The address lists narrow from parent to child: country to states, state to districts,
        /// district to taluks and post offices, and taluk to villages.
        /// </summary>
        [AllowAnonymous]
        [HttpGet("{TalukId}")]
        public async Task<List<Village>> GetVillageList(string TalukId) => await acMastService.GetVillageList(TalukId);

        [AllowAnonymous]
        [HttpGet("{VillageId}")]
        public async Task<List<Village>> GetVillageListAll(string VillageId) => await acMastService.GetVillageListAll(VillageId);

        [AllowAnonymous]
        [HttpGet]
        public async Task<List<Country>> GetCountryList() => await acMastService.GetCountryList();

        [AllowAnonymous]
        [HttpGet("{CountryId}")]
        public async Task<List<State>> GetStateList(string CountryId) => await acMastService.GetStateList(CountryId);

        [AllowAnonymous]
        [HttpGet("{StateId}")]
        public async Task<List<District>> GetDistrictList(string StateId) => await acMastService.GetDistrictList(StateId);

        [AllowAnonymous]
        [HttpGet("{DistrictId}")]
        public async Task<List<Taluk>> GetTalukList(string DistrictId) => await acMastService.GetTalukList(DistrictId);

        [AllowAnonymous]
        [HttpGet("{DistrictId}")]
        public async Task<List<PinMast>> GetPostList(string DistrictId) => await acMastService.GetPostList(DistrictId);

        /// <summary>
        /// The ...ById actions pass the route value straight to the matching service method, which
        /// decides which rows come back.
        /// </summary>
        [AllowAnonymous]
        [HttpGet("{VillageId}")]
        public async Task<List<Village>> GetVillageListById(string VillageId) => await acMastService.GetVillageListById(VillageId);

        [AllowAnonymous]
        [HttpGet("{StateId}")]
        public async Task<List<State>> GetStateListById(string StateId) => await acMastService.GetStateListById(StateId);

        [AllowAnonymous]
        [HttpGet("{DistrictId}")]
        public async Task<List<District>> GetDistrictListById(string DistrictId) => await acMastService.GetDistrictListById(DistrictId);

        [AllowAnonymous]
        [HttpGet("{TalukId}")]
        public async Task<List<Taluk>> GetTalukListById(string TalukId) => await acMastService.GetTalukListById(TalukId);

        [AllowAnonymous]
        [HttpGet("{Post}")]
        public async Task<List<PinMast>> GetPostListById(string Post) => await acMastService.GetPostListById(Post);
    }
}
