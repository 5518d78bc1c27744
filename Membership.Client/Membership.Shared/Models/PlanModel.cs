/*
 * Declares PlanModel, an empty class with no members.
 */
namespace Membership.Shared.Models
{
    public class PlanModel
    {
    }
}
