/*
 * A flat record with no behaviour that pairs party, bill and narration details with a date, a
 * credit total and optional contact and plan text; only dt, totcr and the contact and plan fields
 * are declared nullable.
 */
namespace Membership.ViewModel.Models
{
    public class RejectMemList
    {
        public string disppartymastid { get; set; }
        public string partyno { get; set; }
        public string NAme { get; set; }
        public DateTime? dt { get; set; }
        public string billno { get; set; }
        /// <summary>
        /// Nullable, so a missing total stays null instead of reading as zero.
        /// </summary>
        public decimal? totcr { get; set; }
        public string narration { get; set; }
        public string? AadharIdno { get; set; }
        public string? Email { get; set; }
        public string? Mobileno { get; set; }
        public string? Plan { get; set; }
        public string PartyMastId { get; set; }
        public string PlanDetails { get; set; }
        public string AccNames { get; set; }
    }
}
