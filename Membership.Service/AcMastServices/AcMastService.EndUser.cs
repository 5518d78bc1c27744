using Microsoft.EntityFrameworkCore;
using AcMast = Membership.ViewModel.Models.AcMast;

namespace Membership.Service.AcMastServices
{
    public partial class AcMastService
    {
        // The member's newest account, found by the mobile and Aadhaar numbers it registered with and the
        // payment id of its online order (the ID card link a paying member gets).
        public async Task<AcMast> DownloadEndUserId(string MobileNo, string AdharNo, string PaymentId)
        {
            // All three values must belong to the same active party: its mobile, its PartyExtra
            // Aadhaar number and an order carrying this payment id.
            var partyMastId = (from party in context.partyMast.AsNoTracking()
                               join extra in context.partyExtra.AsNoTracking() on party.PartyMastId equals extra.PartyMastId
                               join order in context.OrderMast.AsNoTracking() on party.PartyMastId equals order.PartymastId
                               where party.MobileNo == MobileNo && extra.AadharIdNo == AdharNo && order.PaymentId == PaymentId && party.R == 0
                               select party.PartyMastId).FirstOrDefault();
            // FirstOrDefault gives null when no active party matches all three values, and no
            // account lookup is made.
            if (partyMastId == null)
                return null;

            // Only accounts with R == 0 count. When the party has several, the one with the latest
            // CDT wins.
            var acMast = await context.AcMast.AsNoTracking().Where(i => i.PartyMastId == partyMastId && i.R == 0)
                .OrderByDescending(i => i.CDT).FirstOrDefaultAsync();
            return Mapper.Map<AcMast>(acMast);
        }
    }
}
