/*
 * Declares party (member) record lookups and saves, member grid queries, account-number settings,
 * notification mails and party detail fetches. PostPartyMast returns the saved PartyMastModel,
 * while PostPartyMastByUser and AddLoginModel return an EntryResponse. GetLocSec and
 * GetMuttGotraById are synchronous; every other member returns a Task.
 */
using Base.ViewModel.Entry;
using Membership.ViewModel.Models;

namespace Membership.Service.PartyMastServices
{
    public interface IPartyMastService
    {
        Task<PartyMastModel> GetPartyMastById(string id);
        Task<PartyMastModel> GetPartyMastByPartymastId(string id);
        Task<PartyMastModel> PostPartyMast(PartyMastModel model, UserModel userModel);

        Task<EntryResponse> PostPartyMastByUser(PartyMastModel model, UserModel userModel);
        /// <summary>
        /// The grid methods return IQueryable&lt;MemListGrid&gt;, filtered by as-on date, expiry
        /// date range, occupation, area or top-list selection, or covering failed and pending
        /// members.
        /// </summary>
        Task<IQueryable<MemListGrid>> GetMemListGridByAsOnDate(DateTime ToDate);
        Task<IQueryable<MemListGrid>> GetMemListGrid();
        /// <summary>
        /// Takes a from/to date pair and a separate message string.
        /// </summary>
        Task<IQueryable<MemListGrid>> GetMemExpiryList(DateTime FromDt, DateTime ToDt,string Message);
        Task<IQueryable<MemListGrid>> GetMemListGridByOcc(string OccupationId);
        Task<IQueryable<MemListGrid>> MemAreaListGrid(string DistrictId, string TalukId, string AreaId);
        Task<IQueryable<MemListGrid>> GetMemListGridTopList();
        Task<EntryResponse> AddLoginModel(LoginModel model);

        List<LocSec> GetLocSec();

        List<AllMast> GetMuttGotraById(string EntityId);
        Task<PartyMast> GetIdCardDet(string id);

        Task<MemShipAcNoSetting> GetMemShipAcNoSetting(string ITMastId, string Sdid, short ActionCode);

        /// <summary>
        /// List form of GetMemShipAcNoSetting without the item id, keyed only by Sdid and action
        /// code.
        /// </summary>
        Task<List<MemShipAcNoSetting>> GetMemShipAcNoSettingList(string Sdid, short ActionCode);

        Task<IQueryable<MemListGrid>> GetMemberFailedListGrid();

        Task<IQueryable<MemListGrid>> GetMemPendingListGrid();

        /// <summary>
        /// Both mail methods take a baseUrl alongside the recipient data and return an
        /// EntryResponse.
        /// </summary>
        Task<EntryResponse> SendMailToGetIdCard(PartyMastModel PartyMastModel, UserModel userModel, string baseUrl);
        Task<EntryResponse> SendRejectMail(string Email, string Reason, UserModel userModel, string baseUrl);

        Task<IQueryable<MemListGrid>> GetMemFailedListGridTopList();

        Task<List<MemIdModel>> GetIdInf (string MobileNo, string AcMastId);

        Task<PartyAll> GetPartyInf(string MobileNo);

        Task<IEnumerable<AllMast>> GetValayaList();
        Task<List<SMSMast>> GetSMSMailNotificationAlert(string SDID);

        /// <summary>
        /// Looks up a party by both mobile and Aadhaar number.
        /// </summary>
        Task<PartyModel> GetPartyMastByNo(string MobileNo,string AdharNo);
    }
}
