/*
 * Pairs a District with a LoginModel in one BaseViewModel-derived payload.
 */
using Base.ViewModel;

namespace Membership.ViewModel.Models
{
    public class DistrictModel : BaseViewModel
    {
        public District District { get; set; }
        public LoginModel loginModel { get; set;}
    }
}
