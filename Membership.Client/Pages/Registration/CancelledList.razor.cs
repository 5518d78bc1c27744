/*
 * Shows rejected memberships in a paged, sortable and filterable Radzen grid inside MainLayout.
 * The grid loads its rows on demand: it raises LoadData, and RejectMemListGridLoadData fetches a
 * list through UIServices using the grid's LoadDataArgs. The resulting list and its count then
 * feed back into the grid's Data and Count attributes on the next render. Initialization
 * separately fetches a string list and keeps its first entry in Sdid. A failed load shows an error
 * notification instead of throwing.
 */
using Base.ViewModel.GeneralModel;
using Membership.Client.Pages.Registration;
using Membership.Client.Services;
using Membership.Client.Shared.MainLayout;
using Membership.Shared.Components;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;

namespace Membership.Client.Pages.Registration
{
    [Route("/CancelledList")]
    [Layout(typeof(MainLayout))]
    public partial class CancelledList : BaseComponent
    {
        [Inject] protected IJSRuntime JSRuntime { get; set; } = default!;
        [Inject] protected NavigationManager UriHelper { get; set; } = default!;
        [Inject] protected DialogService DialogService { get; set; } = default!;
        [Inject] protected TooltipService TooltipService { get; set; } = default!;
        [Inject] protected ContextMenuService ContextMenuService { get; set; } = default!;
        [Inject] protected NotificationService NotificationService { get; set; } = default!;
        [Inject] protected UIServices UIServices { get; set; } = default!;

        /// <summary>
        /// This list is null until the first LoadData call succeeds, and the grid receives it as
        /// Data on each render.
        /// </summary>
        protected List<RejectMemList>? RejectMemListGrid { get; set; }
        protected int MemberCount { get; set; }

        protected string? SearchFilter { get; set; }
        protected List<IdNameModel> SearchColumnOptions = new List<IdNameModel>();

        string Sdid;
        public List<string>? DataList { get; set; }
        protected override async Task OnInitializedAsync()
        {
            DataList = await UIServices.GetSdid();
            // Sdid takes the first entry only when at least two entries are returned, so with zero
            // or one entry it keeps its default null.
            if (DataList.Count >= 2)
            {
                Sdid = DataList[0];
            }
        }

        protected RadzenDataGrid<RejectMemList>? radzenDataGrid;

        /// <summary>
        /// The grid calls this whenever it needs rows, such as on the first load or after a page,
        /// sort or filter change, and args describes that request.
        /// </summary>
        protected async Task RejectMemListGridLoadData(LoadDataArgs args)
        {
            try
            {
                RejectMemListGrid = await UIServices.GetRejectMemList(args);
                // MemberCount is the size of the returned list, and the pager is built from it, so
                // 23 rows with a page size of 10 gives 3 pages.
                MemberCount = RejectMemListGrid.Count;
            }
            catch (Exception e)
            {
                // On failure, RejectMemListGrid and MemberCount keep their previous values because
                // the assignments above are skipped, and the message is shown as a notification,
                // with a null message becoming an empty string.
                NotificationService.Notify(new NotificationMessage { Severity = NotificationSeverity.Error, Summary = "Error", Detail = e.Message ?? "" });
            }
        }

        protected async Task EditRow(DataGridRowMouseEventArgs<MemListGrid> args)
        {
            
        }

        /// <summary>
        /// Frames use fixed sequence numbers in source order, which Blazor's diffing expects to
        /// stay the same across renders, so any added frame needs its own unused number.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
            {
                title.AddContent(2, "Member List");
            }));
            builder.CloseComponent();

            builder.OpenComponent<RadzenRow>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(row =>
            {
                row.OpenComponent<RadzenColumn>(5);
                row.AddAttribute(6, "Size", 12);
                row.AddAttribute(7, "ChildContent", (RenderFragment)(column =>
                {
                    column.OpenComponent<RadzenText>(8);
                    column.AddAttribute(9, "Text", "Membership Reject List");
                    column.AddAttribute(10, "class", "mb-4");
                    column.AddAttribute(11, "Style", "font-size:30px");
                    column.CloseComponent();
                }));
                row.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<RadzenCard>(12);
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<RadzenContent>(14);
                card.AddAttribute(15, "Container", "main");
                card.AddAttribute(16, "class", "h-100");
                card.AddAttribute(17, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenElement(18, "div");
                    // Wraps the grid so that its six 100px columns scroll sideways when the card
                    // is narrower than about 600px.
                    content.AddAttribute(19, "style", "overflow-x: auto;");
                    content.OpenComponent<RadzenDataGrid<RejectMemList>>(20);
                    content.AddAttribute(21, "ShowPagingSummary", true);
                    // Creating the callback with this as the receiver makes this component
                    // re-render after the handler finishes, which is how the new Data and Count
                    // reach the grid.
                    content.AddAttribute(22, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, RejectMemListGridLoadData));
                    content.AddAttribute(23, "Count", MemberCount);
                    content.AddAttribute(24, "Data", RejectMemListGrid);
                    content.AddAttribute(25, "AllowFiltering", true);
                    content.AddAttribute(26, "FilterMode", FilterMode.SimpleWithMenu);
                    content.AddAttribute(27, "AllowSorting", true);
                    content.AddAttribute(28, "ShowEmptyMessage", true);
                    content.AddAttribute(29, "ColumnWidth", "100px");
                    // Shows ten rows per page, with at most five page-number buttons in the pager.
                    content.AddAttribute(30, "AllowPaging", true);
                    content.AddAttribute(31, "PageNumbersCount", 5);
                    content.AddAttribute(32, "PageSize", 10);
                    // Each Property string is looked up by name on RejectMemList, so renaming a
                    // property there means changing the matching string here too; Title is only
                    // the header text.
                    content.AddAttribute(33, "Columns", (RenderFragment)(columns =>
                    {
                        columns.OpenComponent<RadzenDataGridColumn<RejectMemList>>(34);
                        columns.AddAttribute(35, "Property", "NAme");
                        columns.AddAttribute(36, "Title", "Name");
                        columns.CloseComponent();

                        columns.OpenComponent<RadzenDataGridColumn<RejectMemList>>(37);
                        columns.AddAttribute(38, "Property", "Mobileno");
                        columns.AddAttribute(39, "Title", "Mobile Number");
                        columns.CloseComponent();

                        columns.OpenComponent<RadzenDataGridColumn<RejectMemList>>(40);
                        columns.AddAttribute(41, "Property", "AadharIdno");
                        columns.AddAttribute(42, "Title", "AadharIdno");
                        columns.CloseComponent();

                        columns.OpenComponent<RadzenDataGridColumn<RejectMemList>>(43);
                        columns.AddAttribute(44, "Property", "Email");
                        columns.AddAttribute(45, "Title", "Email");
                        columns.CloseComponent();

                        columns.OpenComponent<RadzenDataGridColumn<RejectMemList>>(46);
                        columns.AddAttribute(47, "Property", "totcr");
                        columns.AddAttribute(48, "Title", "Amount");
                        columns.CloseComponent();

                        columns.OpenComponent<RadzenDataGridColumn<RejectMemList>>(49);
                        columns.AddAttribute(50, "Property", "Plan");
                        columns.AddAttribute(51, "Title", "Plan");
                        columns.CloseComponent();
                    }));
                    // Keeps a reference to the grid instance, which stays null until the grid has
                    // rendered once.
                    content.AddComponentReferenceCapture(52, grid => radzenDataGrid = (RadzenDataGrid<RejectMemList>)grid);
                    content.CloseComponent();
                    content.CloseElement();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
