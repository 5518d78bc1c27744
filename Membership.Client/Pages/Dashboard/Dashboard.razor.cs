/*
 * Code-behind for an authorized dashboard page that shows a time-of-day greeting and member
 * summary lists with their counts. OnInitializedAsync picks the greeting and sets IsReadyToLoad.
 * MemListGridLoadData takes a Radzen LoadDataArgs, applies any search text to it, and runs four
 * UIServices queries in turn with that same object. It then copies each valid result's rows and
 * count into the component's properties. Two handlers move to the member registration and staff
 * list pages.
 */
using Membership.ViewModel;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components;
using System.Collections.Immutable;
using Microsoft.JSInterop;
using Radzen.Blazor;
using Radzen;
using System.Net.NetworkInformation;
using Microsoft.AspNetCore.Authorization;
using System.Text.Json;
using Radzen.Blazor.Rendering;
using Base.ViewModel.GeneralModel;
using Membership.Shared.Form;
using Membership.ViewModel.Models;
using Membership.Client.Services;
using Membership.Shared.LoadingPanel;

namespace Membership.Client.Pages.Dashboard
{
    [Authorize]
    [Layout(typeof(Membership.Client.Shared.MainLayout.MainLayout))]
    [Route("/dashboard")]


    public partial class Dashboard
    {
        [Inject] protected Microsoft.JSInterop.IJSRuntime JSRuntime { get; set; } = null!;

        [Inject] private NavigationManager NavigationManager { get; set; } = null!;

        [Inject] protected NavigationManager UriHelper { get; set; } = null!;


        [Inject] protected DialogService DialogService { get; set; } = null!;

        [Inject] protected TooltipService TooltipService { get; set; } = null!;

        [Inject] protected ContextMenuService ContextMenuService { get; set; } = null!;

        [Inject] protected NotificationService NotificationService { get; set; } = null!;


        [Inject] protected UIServices UIServices { get; set; } = null!;


        protected RadzenDataGrid<MemListGrid> radzenDataGrid = null!;

        #region Filters

        protected IEnumerable<MemListGrid> MemberListGrid { get; set; } = null!;
        protected IEnumerable<MemListGrid> MemFailedList { get; set; } = null!;
        protected IEnumerable<MemListGrid> MemPendingList { get; set; } = null!;
        protected int MemListCount { get; set; }
        protected int MemFailedListCount { get; set; }
        protected int MemPendingListCount { get; set; }

        protected int RegMemCount { get; set; }

        protected bool IsReadyToLoad { get; set; }

        private string Greeting = string.Empty;

        protected string SearchFilter { get; set; } = null!;

        protected List<IdNameModel> SearchColumnOptions = new List<IdNameModel>();
        #endregion

        #region Initialize

        /// <summary>
        /// Captures the local date once, when the component instance is created.
        /// </summary>
        private DateOnly AsOnDate = DateOnly.FromDateTime(DateTime.Now);

        bool isPrerendering = true;

        protected override async Task OnInitializedAsync()
        {
            var dt = System.DateTime.Now;

            // Hours 0–11 give morning, 12–17 give afternoon, and 18–23 give "Good night!". For
            // example, 14:30 has Hour 14, so the afternoon branch runs.
            if (dt.Hour < 12)
                this.Greeting = "Good morning!";
            else if (dt.Hour < 18)
                this.Greeting = "Good afternoon!";
            else
                this.Greeting = "Good night!";
            // This is the only place the flag is set, and it happens after the greeting is chosen.
            IsReadyToLoad = true;

        }

        protected async Task MemListGridLoadData(LoadDataArgs args)
        {
            try
            {
                // A non-empty SearchFilter replaces the grid's own filter text; otherwise
                // args.Filter passes through unchanged. The modified args object is shared by all
                // four queries below.
                if (!string.IsNullOrEmpty(this.SearchFilter))
                {
                    args.Filter = this.SearchFilter;
                }
                // All four queries are awaited before any state is assigned. If one of them
                // throws, none of the lists or counts change.
                var res = await UIServices.GetMemListGridTopList(args);
                var FailedList =await UIServices.GetMemFailedListGridTopList(args);
                var MemList = await UIServices.GetMemListGrid(args);
                var pendingList = await UIServices.GetMemPendingListGrid(args);
                // When a result is not valid, the previous rows and count are kept without any
                // message, so MemberListGrid can still be null on the first load.
                if (res.IsValid)
                {
                    MemberListGrid = res.Value;
                    MemListCount = res.Count;


                }
                if (FailedList.IsValid)
                {
                    MemFailedList = FailedList.Value;
                    MemFailedListCount = FailedList.Count;

                }
                if (pendingList.IsValid)
                {
                    MemPendingList = pendingList.Value;
                    MemPendingListCount = pendingList.Count;

                }

                // Only this query's failure is reported to the user. Its rows are ignored, and
                // just its Count is kept as the registered-member total.
                if (MemList.IsValid)
                {
                    RegMemCount = MemList.Count;

                }
                else
                {

                    await this.DialogService.OpenAsync<ErrorPopup>("Sorry... There Is Error while Loading Data", new Dictionary<string, object> { { "Errors", MemList.ErrorModel } });
                }

            }
            catch (Exception ex)
            {
                // Exceptions from any query or from the error dialog end up here as an error
                // toast, instead of reaching the component.
                this.NotificationService.Notify(
                 new NotificationMessage
                 {
                     Severity = NotificationSeverity.Error,
                     Summary = "Error",
                     Detail = ex.Message ?? ""
                 });
            }

        }


        #endregion

        protected void OnMemberReg()
        {
            // Passing false for forceLoad keeps the navigation inside the client app rather than
            // doing a full page reload.
            NavigationManager.NavigateTo("/AuthReg/-1/New", false);


        }

        protected void OnStaffReg()
        {
            NavigationManager.NavigateTo("/Staff-List", false);


        }
    }
}
