/*
 * Holds the state for a registration page built on Registration: selected location identifiers, a
 * chosen item's id and name, plan and remark values, and busy, loading and plan-change flags.
 */
using Membership.Shared.Service;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;

namespace Membership.Client.Pages.Registration
{
    public partial class BelvirenReg : Registration
    {
        private string CountryId = string.Empty;
        private string DistrictId = string.Empty;
        private string StateId = string.Empty;
        private string TalukId = string.Empty;
        private string ItMastId = string.Empty;
        private string ItMastName = string.Empty;
        /// <summary>
        /// Static, so this value and GotraId are shared by every instance of the page rather than
        /// held per page.
        /// </summary>
        public static string MuttId = "#MTH";
        public static string GotraId = "#GTR";
        private RadzenTextBox MemPlan;
        public string? Sdid;
        public string Remarks;
        public short ActionCode;
        private bool busy;
        private bool isLoading;
        private bool IsChangePlan;
        protected string imgUrl;
        protected string image;
    }
}
