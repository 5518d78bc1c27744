/*
 * Bundles one AcMast, the caller's login data and a list of AcMast rows into a view model, and
 * validates only the single record.
 */
using Base.ViewModel;
using FluentValidation;
using Membership.ViewModel.Models;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Membership.ViewModel.Models
{
    public class AcMastModel : BaseViewModel
    {
        public AcMast acMast { get; set; }

        public LoginModel loginModel { get; set; }

        public ICollection<AcMast> AcMasts { get; set; }
    }

    public class AcMastModelValidator : AbstractValidator<AcMastModel>
    {
        public AcMastModelValidator()
        {
           // FluentValidation skips a child validator when the property is null. The AcMasts
           // collection gets no rules, so its items are never checked.
           RuleFor(r => r.acMast).SetValidator(new AcMastValidator());

        }
    }
}
