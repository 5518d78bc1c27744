/*
 * Checks a FentetorUserModel by running FentetorUserValidator on its fentetorUser. If fentetorUser
 * is null, those child rules are skipped.
 */
using FluentValidation;

namespace Membership.ViewModel.Models
{
    public class FentetorUserModelValidator : AbstractValidator<FentetorUserModel>
    {
        public FentetorUserModelValidator()
        {
            RuleFor(r => r.fentetorUser).SetValidator(new FentetorUserValidator());
        }
    }
}
