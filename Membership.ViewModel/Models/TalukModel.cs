/*
 * Wraps a single Taluk in a BaseViewModel subclass; the Taluk stays null until assigned.
 */
using Base.ViewModel;

namespace Membership.ViewModel.Models
{
    public class TalukModel : BaseViewModel
    {
        public Taluk Taluk { get; set; }
    }
}
