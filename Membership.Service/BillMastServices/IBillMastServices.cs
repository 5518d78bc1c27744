/*
 * Declares bill creation and update, returning EntryResponse, plus lookups by account or bill id
 * and pending and rejected member lists returned as IQueryable.
 */
using Base.ViewModel.Entry;
using Membership.ViewModel.Models;




namespace Membership.Service.BillMastServices
{
    public interface IBillMastServices
    {

        Task<EntryResponse> PostBillMast(BillMastModel BillMastModel, UserModel userModel);

        Task<EntryResponse> UpdateBillMast(BillMastModel BillMastModel, UserModel userModel);
        Task<BillMast> GetBillMastById(string AcMastId);

        Task<BillMast> GetBillMastByBillMastId(string billmastId);

        Task<IQueryable<MemListGrid>> GetApprovalPendingList();

        Task<IQueryable<RejectMemList>> GetRejectMemList();

        Task<BillAdd> GetIdStatus(string PartyMastId);
    }
}
