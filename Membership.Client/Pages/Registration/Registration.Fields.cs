/*
 * Declares the state of the Registration page's partial class: two static id prefixes, the party
 * and Aadhar request models, empty location and item id strings, the registration and RazorPay
 * option models, an account list and a short value. Nothing here runs logic; other parts of the
 * class read and set these members.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using Membership.ViewModel.Models;
using Membership.Shared.Components;

namespace Membership.Client.Pages.Registration
{

    public partial class Registration : BaseComponent
    {
        /// <summary>
        /// Public, static and not readonly, so any code can reassign it, and the change then
        /// applies to every Registration instance.
        /// </summary>
        public static string MuttId = "#MTH";

        public static string GotraId = "#GTR";

        protected PartyModel PartyModel { get; set; } = new PartyModel();
        public string ChangePlan { get; set; } = "Change Plan";

        protected FetchAadharRequest FetchAadharRequest { get; set; } = new();
        /// <summary>
        /// These ids start as empty strings, not null, until some other code assigns them.
        /// </summary>
        private string CountryId = String.Empty;
        private string DistrictId = String.Empty;
        private string StateId = String.Empty;
        private string TalukId = String.Empty;
        private string ItMastId = String.Empty;
        private string ItMastName = String.Empty;

        public Database.Core.Domain.RegistrationModel registrationModel = new();
        public Database.Core.Domain.RazorPayOptionModel razorPayOptionModel = new();

        protected IEnumerable<AcMast> AcMastPfix { get; set; } = new List<AcMast>();



        private short OTP = 2;

    }
}
