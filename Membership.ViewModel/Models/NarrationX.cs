/*
 * Carries a single narration string.
 */
namespace Membership.ViewModel.Models
{
    public class NarrationX
    {
        public string Narration { get; set; }
    }
}
