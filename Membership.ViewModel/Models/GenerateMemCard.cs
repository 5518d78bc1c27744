/*
 * Input of Name, Mobile and AdharNo, checked by GenerateMemCardValidator.
 */
namespace Membership.ViewModel.Models
{
   public class GenerateMemCard
    {
        public string Name { get; set; }
        public string Mobile { get; set; }
        public string AdharNo { get; set; }
    }
}
