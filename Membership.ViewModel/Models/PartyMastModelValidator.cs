/*
 * Validates a registration. The model's rule hands partyMast to PartyMastValidator, which requires
 * the starred fields and checks the mobile length, a 12-character PartyExtra.AadharIdNo and the
 * email form.
 */
using FluentValidation;

namespace Membership.ViewModel.Models
{
    // The registration form's starred fields (Registration, model PartyMastModel).
    public class PartyMastModelValidator : AbstractValidator<PartyMastModel>
    {
        public PartyMastModelValidator()
        {
            // SetValidator does not run on a null partyMast, and no rule here requires it.
            RuleFor(r => r.partyMast).SetValidator(new PartyMastValidator());
        }
    }

    public class PartyMastValidator : AbstractValidator<PartyMast>
    {
        public PartyMastValidator()
        {
            RuleFor(r => r.Name).NotEmpty().WithMessage("Required");
            RuleFor(r => r.Pname).NotEmpty().WithMessage("Required");
            RuleFor(r => r.Prelation).NotEmpty().WithMessage("Required");
            RuleFor(r => r.sex).NotEmpty().WithMessage("Required");
            RuleFor(r => r.MobileNo).NotEmpty().WithMessage("Required");
            // Length rules pass null, so a null number fails only Required, while an empty string
            // fails both checks. Lengths 10 to 12 pass, and 9 or 13 characters get the mobile
            // message.
            RuleFor(r => r.MobileNo).MinimumLength(10).WithMessage("Enter valid Mobile number");
            RuleFor(r => r.MobileNo).MaximumLength(12).WithMessage("Enter valid Mobile number");
            // The conditional turns a missing PartyExtra into a null value instead of throwing.
            // OverridePropertyName keys the error under PartyExtra.AadharIdNo.
            RuleFor(r => r.PartyExtra == null ? null : r.PartyExtra.AadharIdNo).NotEmpty().WithMessage("Required").OverridePropertyName("PartyExtra.AadharIdNo");
            // Length(12) means exactly 12 characters. A null value passes it and reports only
            // Required.
            RuleFor(r => r.PartyExtra == null ? null : r.PartyExtra.AadharIdNo).Length(12).WithMessage("Enter 12 digit Adhar Number").OverridePropertyName("PartyExtra.AadharIdNo");
            RuleFor(r => r.Add1).NotEmpty().WithMessage("Required");
            RuleFor(r => r.VillageId).NotEmpty().WithMessage("Required");
            RuleFor(r => r.Email).NotEmpty().WithMessage("Required");
            // Unless skips the format check for a null or empty email and leaves that case to the
            // rule above.
            RuleFor(r => r.Email).EmailAddress().Unless(x => string.IsNullOrEmpty(x.Email)).WithMessage("Invalid Email");
        }
    }
}
