/*
 * Nests the RegistrationType enum, with its four values, inside CV.
 */
namespace Membership.Shared.Models
{
    public class CV
    {
        public enum RegistrationType
        {
            EndUser,
            Public,
            RegRenewal,
            RegPlanChange
        }
    }
}
