/*
 * Validates GenerateMemCard. Mobile and AdharNo get rules, and Name has none.
 */
using FluentValidation;

namespace Membership.ViewModel.Models
{
    public class GenerateMemCardValidator : AbstractValidator<GenerateMemCard>
    {
        public GenerateMemCardValidator()
        {
            RuleFor(r => r.Mobile).NotEmpty().WithMessage("Required");
            RuleFor(r => r.AdharNo).NotEmpty().WithMessage("Required");
            // Together with the maximum rule below, this forces AdharNo to exactly 12 characters.
            // Digits are not checked, so 12 letters pass.
            RuleFor(r => r.AdharNo).MinimumLength(12).WithMessage("Enter 12 digit Adhar Number");
            // Mobile must be 10 to 12 characters long. A null Mobile fails only NotEmpty, because
            // length rules skip null.
            RuleFor(r => r.Mobile).MinimumLength(10).WithMessage("Enter valid Mobile number");
            RuleFor(r => r.AdharNo).MaximumLength(12).WithMessage("Enter 12 digit Adhar Number");
            RuleFor(r => r.Mobile).MaximumLength(12).WithMessage("Enter valid Mobile number");


        }
    }
}
