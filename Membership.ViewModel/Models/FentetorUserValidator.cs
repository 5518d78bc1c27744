/*
 * Checks a FentetorUser form with FluentValidation rules.
 */
using FluentValidation;

namespace Membership.ViewModel.Models
{
    public class FentetorUserValidator : AbstractValidator<FentetorUser>
    {
        public FentetorUserValidator()
        {
            RuleFor(r => r.AppUserName).NotEmpty().WithMessage("Required");
            RuleFor(r => r.FullName).NotEmpty().WithMessage("Required");
            // Length(10, 12) accepts 10 to 12 characters. A null MobileNo passes this rule, but an
            // empty string fails it.
            RuleFor(r => r.MobileNo).Length(10, 12);
            RuleFor(r => r.Password).NotEmpty().WithMessage("Include UpperCase,Numbers and Special character");
            // This rule runs only for a non-empty Password, so a blank password reports only the
            // NotEmpty error above.
            RuleFor(r => r.ConfirmPassword).Equal(i => i.Password).WithMessage("Password and Confirm Password must be same")
               .When(i => !string.IsNullOrEmpty(i.Password));
        }
    }
}
