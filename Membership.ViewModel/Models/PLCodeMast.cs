/*
 * A code record made of an id, a name and StrCode.
 */
namespace Membership.ViewModel.Models
{
    public class PLCodeMast
    {
        public string PLCodeMastId { get; set; }
        public string PLCodeName { get; set; }
        public string StrCode { get; set; }
    }
}
