/*
 * Wraps one BillMast with the caller's login data for a request.
 */
using Base.ViewModel;
using FluentValidation;

namespace Membership.ViewModel.Models
{
    public class BillMastModel : BaseViewModel
    {
        public BillMast BillMast { get; set; }

        public LoginModel loginModel { get; set; }
    }
}
