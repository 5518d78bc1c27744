/*
 * Empty internal class with no members, visible only inside this assembly.
 */
namespace Membership.ViewModel.Models
{
    internal class FentetorStaffModel
    {
    }
}
