/*
 * Wraps one FentetorUser in a BaseViewModel so FentetorUserModelValidator can check it.
 */
using Base.ViewModel;

namespace Membership.ViewModel.Models
{
    public class FentetorUserModel : BaseViewModel
    {
        public FentetorUser fentetorUser { get; set; }
    }
}
