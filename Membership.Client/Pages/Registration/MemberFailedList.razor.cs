/*
 * Shows a paged, sortable and filterable grid of member rows under the heading Payment Failed
 * List, with the rows fetched from UIServices.GetMemberFailedListGrid. BuildRenderTree builds the
 * page in code as a card with a heading row and a grid row, and BuildGrid supplies the Radzen data
 * grid itself. The grid holds no data of its own. Each time it pages, sorts or filters, it calls
 * MemListGridLoadData, which stores the returned page in MemberFailedListGrid and the total in
 * MemberCount, and the next render passes both back to the grid.
 */
using AutoMapper;
using Base.UIService;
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
    [Route("/MemberFailedList")]
    public class MemberFailedList : ComponentBase
    {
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
        /// Holds only the current page of rows and is replaced on each successful load; it stays
        /// null until the first load completes, so the grid first renders empty.
        /// </summary>
        protected IEnumerable<MemListGrid> MemberFailedListGrid { get; set; }
        /// <summary>
        /// Assigned by the reference capture in BuildGrid, so it is null until the grid has
        /// rendered once.
        /// </summary>
        protected RadzenDataGrid<MemListGrid> radzenDataGrid;
        /// <summary>
        /// Total matching records across all pages, not the page length; the grid divides it by
        /// PageSize to size the pager, e.g. 47 records with PageSize 10 gives 5 pages.
        /// </summary>
        protected int MemberCount { get; set; }
        /// <summary>
        /// When non-empty, this text replaces whatever filter expression the grid built from its
        /// own column filters.
        /// </summary>
        protected string SearchFilter { get; set; }

        protected List<IdNameModel> SearchColumnOptions = new List<IdNameModel> { };

        #endregion Injected Property

        /// <summary>
        /// Nothing is fetched here; the grid requests its first page itself through its LoadData
        /// callback.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
        }

        #region GridColumnSearch
        /// <summary>
        /// Handles the grid's LoadData event; args carries the paging window (Skip/Top), the sort
        /// and the filter, and the service returns one page plus the total count.
        /// </summary>
        protected async Task MemListGridLoadData(LoadDataArgs args)
        {
            try
            {
                if (!string.IsNullOrEmpty(SearchFilter))
                {
                    args.Filter = SearchFilter;
                }

                DataResult<MemListGrid> dataResult = await UIServices.GetMemberFailedListGrid(args);

                // On an invalid result the previous page and count stay in place and the error
                // model is passed to ErrorPopup as its Errors parameter; the dialog is awaited, so
                // the handler finishes only when it closes.
                if (dataResult.IsValid)
                {
                    MemberFailedListGrid = dataResult.Value;
                    MemberCount = dataResult.Count;
                }
                else
                {
                    await DialogService.OpenAsync<ErrorPopup>($"Sorry... There Is Error while Loading Data", new Dictionary<string, object> { { "Errors", dataResult.ErrorModel } });
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the service call or the dialog become an error toast showing
                // ex.Message, and the grid keeps its previous rows.
                NotificationService.Notify(new NotificationMessage { Severity = NotificationSeverity.Error, Summary = "Error", Detail = ex.Message ?? "" });
            }
        }

        #endregion GridColumnSearch      

        /// <summary>
        /// Navigates client-side (no forced reload, adds a history entry) to the registration route
        /// with -1 as the id.
        /// </summary>
        protected async Task AddBtnClick()
        {
            UriHelper.NavigateTo("MemberReg/-1", false, false);
        }

        #region Layout

        /// <summary>
        /// Sequence numbers restart at 0 inside each RenderFragment lambda because each fragment
        /// renders into its own scope; within one scope they must stay fixed and increasing for
        /// diffing to work.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(title => title.AddContent(0, "Payment Failed List")));
            builder.CloseComponent();

            builder.OpenComponent<RadzenContent>(2);
            builder.AddComponentParameter(3, "Container", "main");
            builder.AddComponentParameter(4, "class", "h-100");
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<RadzenCard>(0);
                content.AddComponentParameter(1, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<RadzenRow>(0);
                    card.AddComponentParameter(1, "ChildContent", (RenderFragment)(headerRow =>
                    {
                        headerRow.OpenComponent<RadzenColumn>(0);
                        headerRow.AddComponentParameter(1, "Size", 12);
                        headerRow.AddComponentParameter(2, "ChildContent", (RenderFragment)(headerColumn =>
                        {
                            headerColumn.OpenComponent<RadzenText>(0);
                            headerColumn.AddComponentParameter(1, "Text", "Payment Failed List");
                            headerColumn.AddComponentParameter(2, "class", "mb-4");
                            headerColumn.AddComponentParameter(3, "Style", "font-size:30px");
                            headerColumn.CloseComponent();
                        }));
                        headerRow.CloseComponent();
                    }));
                    card.CloseComponent();

                    card.OpenComponent<RadzenRow>(2);
                    card.AddComponentParameter(3, "class", "mt-2");
                    card.AddComponentParameter(4, "ChildContent", (RenderFragment)(gridRow =>
                    {
                        gridRow.OpenComponent<RadzenColumn>(0);
                        gridRow.AddComponentParameter(1, "SizeMD", 12);
                        gridRow.AddComponentParameter(2, "ChildContent", (RenderFragment)BuildGrid);
                        gridRow.CloseComponent();
                    }));
                    card.CloseComponent();
                }));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Passed as a RenderFragment, so it reruns whenever the enclosing column renders and picks
        /// up the latest MemberFailedListGrid and MemberCount.
        /// </summary>
        private void BuildGrid(RenderTreeBuilder grid)
        {
            // Wraps each column in a region so its inner sequences 0 to 2 are scoped under the
            // caller's sequence, which lets one builder call the helper repeatedly.
            static void AddColumn(RenderTreeBuilder columns, int sequence, string property, string title)
            {
                columns.OpenRegion(sequence);
                columns.OpenComponent<RadzenDataGridColumn<MemListGrid>>(0);
                columns.AddComponentParameter(1, "Property", property);
                columns.AddComponentParameter(2, "Title", title);
                columns.CloseComponent();
                columns.CloseRegion();
            }

            grid.OpenComponent<RadzenDataGrid<MemListGrid>>(0);
            grid.AddComponentParameter(1, "ShowPagingSummary", true);
            grid.AddComponentParameter(2, "Data", MemberFailedListGrid);
            // Supplying LoadData makes the grid hand all paging, sorting and filtering to
            // MemListGridLoadData instead of applying them to Data in memory.
            grid.AddComponentParameter(3, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, MemListGridLoadData));
            grid.AddComponentParameter(4, "Count", MemberCount);
            grid.AddComponentParameter(5, "AllowFiltering", true);
            grid.AddComponentParameter(6, "FilterMode", FilterMode.SimpleWithMenu);
            grid.AddComponentParameter(7, "AllowSorting", true);
            grid.AddComponentParameter(8, "ColumnWidth", "220px");
            grid.AddComponentParameter(9, "AllowPaging", true);
            grid.AddComponentParameter(10, "PageNumbersCount", 5);
            grid.AddComponentParameter(11, "PageSize", 10);
            grid.AddComponentParameter(12, "Columns", (RenderFragment)(columns =>
            {
                AddColumn(columns, 0, "Name", "Name");
                AddColumn(columns, 1, "MobileNo", "Mobile Number");
                AddColumn(columns, 2, "Email", "Email ID");
            }));
            // Stores the grid instance in radzenDataGrid on render so that methods such as Reload
            // can be called on it.
            grid.AddComponentReferenceCapture(13, value => radzenDataGrid = (RadzenDataGrid<MemListGrid>)value);
            grid.CloseComponent();
        }

        #endregion Layout
    }
}
