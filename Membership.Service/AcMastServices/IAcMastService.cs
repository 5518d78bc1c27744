/*
 * Declares AcMast lookups by mobile and Aadhaar number, membership-view and plan queries, dropdown
 * sources (payment modes, genders, occupations, member types, relations) and location lists. The
 * parameter names chain the location lists: states by country, districts by state, taluks and post
 * offices by district, villages by taluk, plus ById variants keyed by their own id. PostAcMast and
 * UpdatePending take a model and the acting UserModel and return an EntryResponse. GetAcmastDet
 * and GetAcmast are synchronous; every other member returns a Task.
 */
using Base.ViewModel.Entry;
using Membership.ViewModel.Models;

namespace Membership.Service.AcMastServices
{
    public interface IAcMastService
    {
        Task<AcMast> DownloadMemIdById(string MobileNo, string AdharNo);
        Task<List<AcMast>> DownloadId(string MobileNo, string AdharNo);

        Task<MemberShipView> GetMemIdData(string MobileNo, string AcMastId);

        Task<IEnumerable<AcMast>> GetAcMastPfixById(string AcMastId);

        Task<List<AcMast>> GetMemPlanDet(string PartyMastId);
        AcMast GetAcmastDet(string AcmastId);
        List<AcMast> GetAcmast(string RejectAcmastID);


        Task<EntryResponse> PostAcMast(AcMastModel model, UserModel userModel);

        /// <summary>
        /// Same mobile and Aadhaar keys as DownloadMemIdById, plus a payment id.
        /// </summary>
        Task<AcMast> DownloadEndUserMemIdById(string MobileNo, string AdharNo,string PaymentId);

        Task<IEnumerable<PLCodeMast>> GetPaymentMode();

        Task<IEnumerable<PLCodeMast>> GetGenderList();

        Task<IEnumerable<AllMast>> GetOccupationList();

        Task<List<Village>> GetVillageList(string TalukId);

        Task<IEnumerable<ITMast>> GetMemTypes();

        Task<IEnumerable<PLCodeMast>> GetPrelationList();

        Task<List<Country>> GetCountryList();

        Task<List<State>> GetStateList(string CountryId);

        Task<List<District>> GetDistrictList(string StateId);

        Task<List<Taluk>> GetTalukList(string DistrictId);

        Task<List<PinMast>> GetPostList(string DistrictId);

        Task<List<State>> GetStateListById(string StateId);

        Task<List<District>> GetDistrictListById(string DistrictId);

        Task<List<Taluk>> GetTalukListById(string TalukId);

        Task<List<Village>> GetVillageListById(string VillageId);

        Task<List<PinMast>> GetPostListById(string Post);

        Task<List<Village>> GetVillageListAll(string VillageId);

        Task<EntryResponse> UpdatePending(AcMastModel model, UserModel userModel);

        Task<AcMast> GetAcmastRecord(string AcParentid, string PartymastId);



    }
}
