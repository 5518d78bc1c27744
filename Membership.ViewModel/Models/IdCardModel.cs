/*
 * Groups party, account, order, photo and payment ids with the Photo as raw bytes.
 */
using Base.ViewModel;

namespace Membership.ViewModel.Models
{
   public class IdCardModel
    {
        public string PartyMastId { get; set; }
        public string acmastId { get; set; }
        public string ordermastId { get; set; }
        public string photomastId { get; set; }
        public string paymentId { get; set; }
        public byte[] Photo { get; set; }

    }
}
