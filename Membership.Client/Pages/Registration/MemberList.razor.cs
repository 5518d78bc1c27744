/*
 * Shows the member list as a server-paged Radzen grid fed by UIServices.GetMemListGrid. An Add
 * Member button and a row double-click both navigate to the AuthReg page. OnInitializedAsync reads
 * a list from UIServices.GetSdid and keeps its first entry in Sdid, and BuildGrid checks Sdid to
 * decide whether three extra columns are rendered. The grid calls MemListGridLoadData on every
 * page, sort or filter change; that method stores the page and the total, then calls GetMemIdData
 * once for each returned member. The component derives from BaseComponent, and its inherited Id is
 * set before each navigation to AuthReg.
 */
using Base.ViewModel;
using Base.ViewModel.GeneralModel;
using Membership.Client.Services;
using Membership.Shared.Components;
using Membership.Shared.Form;
using Membership.ViewModel;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;
using System;

namespace Membership.Client.Pages.Registration
{
    [Layout(typeof(Shared.MainLayout.MainLayout))]
    [Route("/MemberList")]
    public class MemberList : BaseComponent
    {
        /// <summary>
        /// Two years after the current local date, computed once when the component instance is
        /// created.
        /// </summary>
        DateOnly AsOnDate = DateOnly.FromDateTime(DateTime.Now).AddYears(2);

        #region Injected Property

        [Inject]
        protected IJSRuntime JSRuntime { get; set; }

        [Inject]
        protected NavigationManager UriHelper { get; set; }

        [Inject]
        protected DialogService DialogService { get; set; }

        [Inject]
        protected TooltipService TooltipService { get; set; }

        [Inject]
        protected ContextMenuService ContextMenuService { get; set; }

        [Inject]
        protected NotificationService NotificationService { get; set; }

        [Inject]
        protected UIServices UIServices { get; set; }

        /// <summary>
        /// Holds only the current page and stays null until the first successful load.
        /// </summary>
        protected IEnumerable<MemListGrid> MemberListGrid { get; set; }
        protected RadzenDataGrid<MemListGrid> radzenDataGrid;
        /// <summary>
        /// Total record count across all pages, which the pager uses; e.g. 47 with PageSize 10
        /// gives 5 pages.
        /// </summary>
        protected int MemberCount { get; set; }
        protected string SearchFilter { get; set; }

        protected List<IdNameModel> SearchColumnOptions = new List<IdNameModel> { };
        /// <summary>
        /// Stays null unless GetSdid returns at least two entries; BuildGrid treats null as not
        /// equal to "1", so the extra columns are then shown.
        /// </summary>
        private string Sdid;
        public List<string> DataList { get; set; }
        #endregion Injected Property

        /// <summary>
        /// Blazor renders once while this awaits and again when it completes, so the first render
        /// sees Sdid as null and shows the extra columns; they drop out on the re-render if Sdid
        /// turns out to be "1".
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            DataList = await UIServices.GetSdid();
            // Only the first entry is kept, and only when the list has two or more entries; with a
            // single entry, Sdid stays null.
            if (DataList.Count >= 2)
            {
                Sdid = DataList[0];
            }
        }

        #region GridColumnSearch
        protected async Task MemListGridLoadData(LoadDataArgs args)
        {
            try
            {
                // Writes the requested window to the browser console, e.g. Skip 20 and Top 10 for
                // the third page of ten.
                Console.WriteLine($"Skip: {args.Skip}, Top: {args.Top}");
                if (!string.IsNullOrEmpty(SearchFilter))
                {
                    // A non-empty SearchFilter replaces the filter expression that the grid built
                    // from its column filters.
                    args.Filter = SearchFilter;
                }

                DataResult<MemListGrid> dataResult = await UIServices.GetMemListGrid(args);

                if (dataResult.IsValid)
                {
                    MemberListGrid = dataResult.Value;
                    MemberCount = dataResult.Count;
                    // Awaits GetMemIdData for each row in order, one call after another, so a page
                    // of ten makes ten sequential calls. Its return value is not kept here, and if
                    // any call throws, control jumps to the catch block after the grid data has
                    // already been replaced.
                    foreach (var member in MemberListGrid)
                    {
                        await UIServices.GetMemIdData(member.MobileNo, member.AcMastId);
                    }
                }
                else 
                {
                    // The previous page and count stay in place, and the awaited dialog shows the
                    // error model passed as Errors.
                    await DialogService.OpenAsync<ErrorPopup>($"Sorry... There Is Error while Loading Data", new Dictionary<string, object> { { "Errors", dataResult.ErrorModel } });
                }
            }
            catch (Exception ex)
            {
                NotificationService.Notify(new NotificationMessage { Severity = NotificationSeverity.Error, Summary = "Error", Detail = ex.Message ?? "" }) ;
            }
        }

        #endregion GridColumnSearch      

        /// <summary>
        /// Bound to RowDoubleClick; copies the row's Id into the inherited Id, then navigates
        /// client-side to AuthReg/{Id}/Edit.
        /// </summary>
        protected async Task EditRow(DataGridRowMouseEventArgs<MemListGrid> args)
        {

            Id = args.Data.Id;


            UriHelper.NavigateTo("AuthReg/" + Id + "/Edit", false, false);
        }

        protected async Task AddBtnClick()
        {
            // -1 selects the new-member route AuthReg/-1/New, and the same value is stored in Id.
            Id = "-1";

            UriHelper.NavigateTo("AuthReg/" + Id + "/New", false, false);
        }
        protected async Task FailedList()
        {
            UriHelper.NavigateTo("MemberFailedList", false, false);
        }
        /// <summary>
        /// Depends on radzenDataGrid having been captured during rendering, so it works only after
        /// the grid has rendered; Reload calls LoadData again.
        /// </summary>
        private async Task OnDateChanged()
        {
            await radzenDataGrid.Reload();
        }

        #region Layout

        /// <summary>
        /// Lays out a card in three parts: a heading row; a button row split 6/3/3 on the
        /// twelve-column grid, with the two size-3 columns left empty; and a content area whose div
        /// scrolls horizontally so the many 180px columns can exceed the page width.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(title => title.AddContent(0, "Member List")));
            builder.CloseComponent();

            builder.OpenComponent<RadzenCard>(2);
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<RadzenRow>(0);
                card.AddComponentParameter(1, "ChildContent", (RenderFragment)(headerRow =>
                {
                    headerRow.OpenComponent<RadzenColumn>(0);
                    headerRow.AddComponentParameter(1, "Size", 12);
                    headerRow.AddComponentParameter(2, "ChildContent", (RenderFragment)(headerColumn =>
                    {
                        headerColumn.OpenComponent<RadzenText>(0);
                        headerColumn.AddComponentParameter(1, "Text", "Membership List");
                        headerColumn.AddComponentParameter(2, "class", "mb-4");
                        headerColumn.AddComponentParameter(3, "Style", "font-size:20px");
                        headerColumn.CloseComponent();
                    }));
                    headerRow.CloseComponent();
                }));
                card.CloseComponent();

                card.OpenComponent<RadzenRow>(2);
                card.AddComponentParameter(3, "ChildContent", (RenderFragment)(buttonRow =>
                {
                    buttonRow.OpenComponent<RadzenColumn>(0);
                    buttonRow.AddComponentParameter(1, "Size", 6);
                    buttonRow.AddComponentParameter(2, "ChildContent", (RenderFragment)(buttonColumn =>
                    {
                        buttonColumn.OpenComponent<RadzenButton>(0);
                        buttonColumn.AddComponentParameter(1, "Text", "Add Member");
                        buttonColumn.AddComponentParameter(2, "class", "fas fa-user mb-4");
                        buttonColumn.AddComponentParameter(3, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, AddBtnClick));
                        buttonColumn.AddComponentParameter(4, "ButtonStyle", ButtonStyle.Primary);
                        buttonColumn.AddComponentParameter(5, "Size", ButtonSize.Small);
                        buttonColumn.AddComponentParameter(6, "Style", "background-color:dodgerblue;justify-items:flex-end");
                        buttonColumn.CloseComponent();
                    }));
                    buttonRow.CloseComponent();

                    buttonRow.OpenComponent<RadzenColumn>(3);
                    buttonRow.AddComponentParameter(4, "Size", 3);
                    buttonRow.CloseComponent();

                    buttonRow.OpenComponent<RadzenColumn>(5);
                    buttonRow.AddComponentParameter(6, "Size", 3);
                    buttonRow.CloseComponent();
                }));
                card.CloseComponent();

                card.OpenComponent<RadzenContent>(4);
                card.AddComponentParameter(5, "Container", "main");
                card.AddComponentParameter(6, "class", "h-100");
                card.AddComponentParameter(7, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenElement(0, "div");
                    content.AddAttribute(1, "style", "overflow-x: auto;");
                    content.OpenComponent<RadzenRow>(2);
                    content.AddComponentParameter(3, "ChildContent", (RenderFragment)BuildGrid);
                    content.CloseComponent();
                    content.CloseElement();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Passed as a RenderFragment, so it reruns on each render of the content row and reads the
        /// current page, count and Sdid each time.
        /// </summary>
        private void BuildGrid(RenderTreeBuilder grid)
        {
            // Each column sits in its own region so its inner sequences 0 to 2 don't collide
            // across repeated calls in the same builder.
            static void AddColumn(RenderTreeBuilder columns, int sequence, string property, string title)
            {
                columns.OpenRegion(sequence);
                columns.OpenComponent<RadzenDataGridColumn<MemListGrid>>(0);
                columns.AddComponentParameter(1, "Property", property);
                columns.AddComponentParameter(2, "Title", title);
                columns.CloseComponent();
                columns.CloseRegion();
            }

            // Formats AmcStartDt as two-digit day, two-digit month and four-digit year; a null
            // date gives null content and a blank cell. In a .NET custom format string the slash
            // becomes the current culture's date separator.
            RenderFragment<MemListGrid> registeredDateTemplate = data => cell =>
                cell.AddContent(0, data.AmcStartDt?.ToString("dd/MM/yyyy"));

            grid.OpenComponent<RadzenDataGrid<MemListGrid>>(0);
            grid.AddComponentParameter(1, "ShowPagingSummary", true);
            grid.AddComponentParameter(2, "Data", MemberListGrid);
            // Supplying LoadData hands all paging, sorting and filtering to MemListGridLoadData.
            grid.AddComponentParameter(3, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, MemListGridLoadData));
            grid.AddComponentParameter(4, "Count", MemberCount);
            grid.AddComponentParameter(5, "AllowFiltering", true);
            grid.AddComponentParameter(6, "FilterMode", FilterMode.SimpleWithMenu);
            grid.AddComponentParameter(7, "AllowSorting", true);
            grid.AddComponentParameter(8, "ColumnWidth", "180px");
            grid.AddComponentParameter(9, "RowDoubleClick", EventCallback.Factory.Create<DataGridRowMouseEventArgs<MemListGrid>>(this, EditRow));
            grid.AddComponentParameter(10, "AllowPaging", true);
            grid.AddComponentParameter(11, "PageNumbersCount", 5);
            grid.AddComponentParameter(12, "PageSize", 10);
            grid.AddComponentParameter(13, "Columns", (RenderFragment)(columns =>
            {
                AddColumn(columns, 0, "Name", "Name");
                AddColumn(columns, 1, "MobileNo", "Mobile Number");
                AddColumn(columns, 2, "AadharIdNo", "Aadhar Id Number");
                AddColumn(columns, 3, "MemberPlan", "Plan");
                AddColumn(columns, 4, "TradeCode", "Member No.");
                // Mutt, Gotra and Kulanama are added only when Sdid is not "1"; otherwise
                // sequences 5 to 7 are simply absent, and because each column sits in its own
                // region, the later columns still diff correctly.
                if (Sdid != "1")
                {
                    AddColumn(columns, 5, "Mutt", "Mutt");
                    AddColumn(columns, 6, "Gotra", "Gotra");
                    AddColumn(columns, 7, "Kulanama", "Kulanama");
                }
                AddColumn(columns, 8, "PayMode", "Pay Mode");

                // Opened directly rather than through AddColumn because it needs a Template; its
                // frames use sequences 9 to 12, so the next column starts at 13 to keep the
                // numbers increasing.
                columns.OpenComponent<RadzenDataGridColumn<MemListGrid>>(9);
                columns.AddComponentParameter(10, "Property", "AmcStartDt");
                columns.AddComponentParameter(11, "Title", "Registered Date");
                columns.AddComponentParameter(12, "Template", registeredDateTemplate);
                columns.CloseComponent();

                AddColumn(columns, 13, "Email", "Email ID");
                AddColumn(columns, 14, "PlanStatus", "Plan Status");
            }));
            // This 14 lies in the grid builder's scope, separate from the column sequence 14
            // inside the Columns fragment.
            grid.AddComponentReferenceCapture(14, value => radzenDataGrid = (RadzenDataGrid<MemListGrid>)value);
            grid.CloseComponent();
        }

        #endregion Layout
    }
}
