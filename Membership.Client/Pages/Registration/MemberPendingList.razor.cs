/*
 * Shows members whose payment is still pending in a Radzen data grid that loads each page on
 * demand through UIServices.GetMemPendingListGrid. The grid calls MemListGridLoadData whenever it
 * needs rows (first render, paging, sorting, filtering), and that method stores the returned rows
 * and total count in fields that the next render passes back to the grid. Double-clicking a row
 * opens that member's registration under the AuthReg route with the PendingList suffix. The markup
 * is built in code: BuildRenderTree lays out the page, RenderCard adds the heading and grid rows,
 * and RenderGrid with AddGridColumn defines the grid itself.
 */
using Base.ViewModel.GeneralModel;
using Membership.Client.Services;
using Membership.Shared.Components;
using Membership.Shared.Form;
using Membership.ViewModel;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;
using System.ComponentModel.DataAnnotations;
using System.Net.Http.Json;

namespace Membership.Client.Pages.Registration
{
    [Layout(typeof(Shared.MainLayout.MainLayout))]
    [Route("/MemPendingList")]
    public class MemberPendingList : ComponentBase
    {

        [Inject] protected IJSRuntime JSRuntime { get; set; } = default!;
        [Inject] protected NavigationManager UriHelper { get; set; } = default!;
        [Inject] protected DialogService DialogService { get; set; } = default!;
        [Inject] protected TooltipService TooltipService { get; set; } = default!;
        [Inject] protected ContextMenuService ContextMenuService { get; set; } = default!;
        [Inject] protected NotificationService NotificationService { get; set; } = default!;
        [Inject] protected UIServices UIServices { get; set; } = default!;
        /// <summary>
        /// Only the current page of rows, not the full list; null until the first load succeeds.
        /// </summary>
        protected IEnumerable<MemListGrid>? MemPendingList { get; set; }
        /// <summary>
        /// Total number of matching records reported by the service, so the pager can show more
        /// pages than MemPendingList holds.
        /// </summary>
        protected int MemberCount { get; set; }
        /// <summary>
        /// When it holds text, it replaces the grid's own filter expression on every load.
        /// </summary>
        protected string? SearchFilter { get; set; }
        protected List<IdNameModel> SearchColumnOptions = new List<IdNameModel>();
        /// <summary>
        /// Filled by the component reference capture in RenderGrid once the grid has rendered, so
        /// it is unset before then.
        /// </summary>
        protected RadzenDataGrid<MemListGrid> radzenDataGrid = default!;
        protected override async Task OnInitializedAsync()
        {
        }

        /// <summary>
        /// Handles the grid's LoadData event, so the paging, sorting and filter values in args
        /// reach the service. On success the results go into MemPendingList and MemberCount, which
        /// the grid receives on the next render.
        /// </summary>
        protected async Task MemListGridLoadData(LoadDataArgs args)
        {
            try
            {
                if (!string.IsNullOrEmpty(SearchFilter))
                {
                    args.Filter = SearchFilter;
                }

                var res = await UIServices.GetMemPendingListGrid(args);
                // A result that is not valid leaves the previous page and count in place and shows
                // its errors in an ErrorPopup dialog.
                if (res.IsValid)
                {
                    MemPendingList = res.Value;
                    MemberCount = res.Count;
                }
                else
                {
                    await DialogService.OpenAsync<ErrorPopup>("Sorry... There Is Error while Loading Data", new Dictionary<string, object>() { { "Errors", res.ErrorModel } }, new DialogOptions());
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported only as a toast, and the grid keeps whatever data it
                // already had.
                NotificationService.Notify(new NotificationMessage { Severity = NotificationSeverity.Error, Summary = "Error", Detail = ex.Message ?? "" });
            }

        }

        protected async Task EditRow(DataGridRowMouseEventArgs<MemListGrid> args)
        {
            // Uses a relative path, so the address resolves against the app's base URI, e.g.
            // PartyMastId 42 gives AuthReg/42/PendingList. Passing false navigates inside the app
            // without a full page reload.
            UriHelper.NavigateTo("AuthReg/" + args.Data.PartyMastId + "/PendingList", false);
        }

        protected async Task AddBtnClick()
        {
            // An empty path goes to the app's base URI.
            UriHelper.NavigateTo("", false);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Payment Failed List")));
            builder.CloseComponent();

            builder.OpenComponent<RadzenContent>(3);
            builder.AddAttribute(4, "Container", "main");
            builder.AddAttribute(5, "class", "h-100");
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<RadzenCard>(7);
                content.AddAttribute(8, "ChildContent", (RenderFragment)RenderCard);
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderCard(RenderTreeBuilder card)
        {
            card.OpenComponent<RadzenRow>(10);
            card.AddAttribute(11, "ChildContent", (RenderFragment)(row =>
            {
                row.OpenComponent<RadzenColumn>(12);
                row.AddAttribute(13, "Size", 12);
                row.AddAttribute(14, "ChildContent", (RenderFragment)(column =>
                {
                    column.OpenComponent<RadzenText>(15);
                    column.AddAttribute(16, "Text", "Payment Pending List");
                    column.AddAttribute(17, "class", "mb-4");
                    column.AddAttribute(18, "Style", "font-size:30px");
                    column.CloseComponent();
                }));
                row.CloseComponent();
            }));
            card.CloseComponent();

            card.OpenComponent<RadzenRow>(20);
            card.AddAttribute(21, "class", "mt-2");
            card.AddAttribute(22, "ChildContent", (RenderFragment)(row =>
            {
                row.OpenComponent<RadzenColumn>(23);
                row.AddAttribute(24, "SizeMD", 12);
                row.AddAttribute(25, "ChildContent", (RenderFragment)RenderGrid);
                row.CloseComponent();
            }));
            card.CloseComponent();
        }

        /// <summary>
        /// Sets Data and Count from the fields and sets LoadData to MemListGridLoadData, so the
        /// grid hands paging, sorting and filtering to the service and does not work on the rows in
        /// memory.
        /// </summary>
        private void RenderGrid(RenderTreeBuilder grid)
        {
            grid.OpenComponent<RadzenDataGrid<MemListGrid>>(26);
            grid.AddAttribute(27, "ShowPagingSummary", true);
            grid.AddAttribute(28, "Data", MemPendingList);
            grid.AddAttribute(29, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, MemListGridLoadData));
            grid.AddAttribute(30, "Count", MemberCount);
            grid.AddAttribute(31, "AllowFiltering", true);
            grid.AddAttribute(32, "FilterMode", FilterMode.SimpleWithMenu);
            grid.AddAttribute(33, "AllowSorting", true);
            grid.AddAttribute(34, "ColumnWidth", "100px");
            grid.AddAttribute(35, "RowDoubleClick", EventCallback.Factory.Create<DataGridRowMouseEventArgs<MemListGrid>>(this, EditRow));
            grid.AddAttribute(36, "AllowPaging", true);
            // The pager shows at most five page-number buttons, and each page holds ten rows.
            grid.AddAttribute(37, "PageNumbersCount", 5);
            grid.AddAttribute(38, "PageSize", 10);
            grid.AddAttribute(39, "Columns", (RenderFragment)(columns =>
            {
                // Each column takes three sequence numbers (sequence to sequence+2), so the starts
                // 40, 44, 48 and 52 leave room, and the last column ends at 54, before the capture
                // at 55.
                AddGridColumn(columns, 40, "Name", "Name");
                AddGridColumn(columns, 44, "MobileNo", "Mobile Number");
                AddGridColumn(columns, 48, "Email", "Email ID");
                AddGridColumn(columns, 52, "CDt", "Created Date");
            }));
            // Stores the live grid instance in radzenDataGrid after render.
            grid.AddComponentReferenceCapture(55, value => radzenDataGrid = (RadzenDataGrid<MemListGrid>)value);
            grid.CloseComponent();
        }

        /// <summary>
        /// Adds one bound column for a MemListGrid property name. Sequence numbers must be the same
        /// on every render, which is why callers pass fixed literals.
        /// </summary>
        private static void AddGridColumn(RenderTreeBuilder columns, int sequence, string property, string title)
        {
            columns.OpenComponent<RadzenDataGridColumn<MemListGrid>>(sequence);
            columns.AddAttribute(sequence + 1, "Property", property);
            columns.AddAttribute(sequence + 2, "Title", title);
            columns.CloseComponent();
        }
    }


}
