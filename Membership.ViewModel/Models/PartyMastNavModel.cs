/*
 * Declares a model type that has no members.
 */
namespace Membership.ViewModel.Models
{
    public class PartyMastNavModel
    {
    }
}
