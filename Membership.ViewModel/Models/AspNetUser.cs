/*
 * Maps a row of dbo.AspNetUsers, holding the identity columns plus a ConfirmPassword property, and
 * validates sign-up input. AspNetUserValidator requires four fields, checks the phone pattern and
 * requires the two password fields to match. Empty fields get only "Required", because the pattern
 * and match rules are skipped for them.
 */
using FluentValidation;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Membership.ViewModel.Models
{
    [Table("AspNetUsers", Schema = "dbo")]
    public class AspNetUser
    {
        [Key]
        [Required]
        public string Id { get; set; }

        public string? UserName { get; set; }

        public string? NormalizedUserName { get; set; }

        public string? Email { get; set; }

        public string? NormalizedEmail { get; set; }

        public bool EmailConfirmed { get; set; }

        public string? PasswordHash { get; set; }

        public string? SecurityStamp { get; set; }

        public string? ConcurrencyStamp { get; set; }

        public string? PhoneNumber { get; set; }

        public bool PhoneNumberConfirmed { get; set; }

        public bool TwoFactorEnabled { get; set; }

        public DateTimeOffset? LockoutEnd { get; set; }

        public bool LockoutEnabled { get; set; }

        public int? AccessFailedCount { get; set; }
        public DateTimeOffset? LockoutEndDateUtc { get; set; }

        /// <summary>
        /// ConfirmPassword is set only so the validator can compare it with PasswordHash.
        /// </summary>
        public string ConfirmPassword { get; set; }
    }

    public class AspNetUserValidator : AbstractValidator<AspNetUser>
    {
        public AspNetUserValidator()
        {
            RuleFor(r => r.UserName).NotEmpty().WithMessage("Required");

            RuleFor(r => r.PhoneNumber).NotEmpty().WithMessage("Required");
            // The pattern needs exactly ten digits with the first in 6 to 9. "9876543210" passes,
            // while "5876543210" and "98765" both report "Invalid Mobile Number".
            RuleFor(r => r.PhoneNumber).Matches(@"^[6789]\d{9}$").Unless(x => string.IsNullOrEmpty(x.PhoneNumber)).WithMessage("Invalid Mobile Number");

            RuleFor(r => r.PasswordHash).NotEmpty().WithMessage("Required");
            RuleFor(r => r.ConfirmPassword).NotEmpty().WithMessage("Required");

            // The comparison runs only when both values are non-empty, so a missing confirmation
            // shows "Required" and never a mismatch as well. String equality is case-sensitive, so
            // "Secret" against "secret" fails.
            RuleFor(r => r.ConfirmPassword).Equal(i => i.PasswordHash).When(i => (!string.IsNullOrEmpty(i.PasswordHash) && !string.IsNullOrEmpty(i.ConfirmPassword))).WithMessage("Password and Confirm Password must be same");
        }
    }
}
