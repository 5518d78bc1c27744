/*
 * Shows a page that lists members, filtered by district, taluk and, for one Sdid value, by Valaya,
 * in a server-paged Radzen grid that can export to Excel or CSV. OnInitializedAsync runs Load,
 * which reads the Sdid values and fills the district and Valaya lists, and only then lets
 * BuildRenderTree draw more than a loading panel. Each filter change handler stores the chosen id
 * in the getDistrictId, getTalukId or getAreaId fields. It then calls MemListGridLoadData, which
 * passes those three ids with the grid arguments to UIServices.MemAreaListGrid. The export buttons
 * send the same three ids together with the grid's current order and filter.
 */
namespace Membership.Client.Pages.Registration;


using Membership.Shared.Form;
using Membership.Shared.LoadingPanel;
using Membership.ViewModel;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

/// <summary>
/// Makes the component routable at /MemAreaList and renders it inside MainLayout.
/// </summary>
[Microsoft.AspNetCore.Components.Layout(typeof(Shared.MainLayout.MainLayout))]
[Microsoft.AspNetCore.Components.Route("/MemAreaList")]
public class MemAreaList : ComponentBase
{
    #region Inject
    /// <summary>
    /// Injected by the framework before initialization; only UIServices and DialogService are
    /// called in this class.
    /// </summary>
    [Microsoft.AspNetCore.Components.Inject]
    protected IJSRuntime? JSRuntime { get; set; }
    [Microsoft.AspNetCore.Components.Inject]
    protected NavigationManager UriHelper { get; set; } = default!;
    [Microsoft.AspNetCore.Components.Inject]
    protected DialogService DialogService { get; set; } = default!;
    [Microsoft.AspNetCore.Components.Inject]
    protected TooltipService TooltipService { get; set; } = default!;
    [Microsoft.AspNetCore.Components.Inject]
    protected ContextMenuService ContextMenuService { get; set; } = default!;
    [Microsoft.AspNetCore.Components.Inject]
    protected NotificationService NotificationService { get; set; } = default!;
    #endregion
    #region Properties
    /// <summary>
    /// Districts of the state set in Load; it feeds the district dropdown, which uses DistrictId as
    /// value and PlaceName as text.
    /// </summary>
    protected List<District> GetDistrictList { get; set; } = default!;
    public string DefaultState { get; set; } = default!;
    /// <summary>
    /// These three ids are the filters sent to MemAreaListGrid and to both exports; null or empty
    /// means that level is not chosen.
    /// </summary>
    public string getDistrictId { get; set; } = default!;
    public string getTalukId { get; set; } = default!;
    public string getAreaId { get; set; } = default!;
    protected PartyMastModel partyMastModel { get; set; } = default!;
    protected AllMast AllMast { get; set; } = default!;
    [Microsoft.AspNetCore.Components.Inject]
    protected Client.Services.UIServices UIServices { get; set; } = default!;
    /// <summary>
    /// Current page of rows and the total row count returned by the service; the grid uses Count to
    /// size its pager.
    /// </summary>
    protected IEnumerable<MemListGrid> MemberListGrid { get; set; } = default!;
    protected int MemberCount { get; set; } = default!;
    protected List<Taluk> GetTalukList { get; set; } = default!;
    protected IEnumerable<AllMast> ValayaList { get; set; } = default!;
    /// <summary>
    /// When not empty, it replaces whatever filter the grid passed in its LoadDataArgs.
    /// </summary>
    protected string SearchFilter { get; set; } = default!;
    /// <summary>
    /// Holds the values returned by GetSdid; only the first two entries are read.
    /// </summary>
    public List<string> DataList { get; set; } = default!;
    /// <summary>
    /// Stays false until Load completes, so the render shows only the Loading component; if Load
    /// throws, it never becomes true.
    /// </summary>
    protected bool isReadyToLoad { get; set; }
    /// <summary>
    /// Compared with "2" in the render to decide whether the Valaya dropdown is shown.
    /// </summary>
    public string Sdid = default!;
    public string Remarks = default!;
    #endregion
#nullable disable

    #region OnInitializedAsync
    protected override async Task OnInitializedAsync()
    {
        await Load();
        // Set after the awaited Load so the grid and dropdowns are not drawn before their data
        // lists exist.
        isReadyToLoad = true;
    }
#nullable enable
    #endregion
    #region ExecuteAsync(Load)
    public async Task Load()
    {
        DataList = await UIServices.GetSdid();
        // Guards the two index reads; with fewer than two entries Sdid and Remarks keep their
        // default values and the Valaya dropdown stays hidden.
        if (DataList.Count >= 2)
        {
            Sdid = DataList[0];
            Remarks = DataList[1];
        }
        // Created here because the Valaya dropdown reads partyMastModel.partyMast.AreaId when it
        // is rendered.
        partyMastModel = new PartyMastModel()
        {
            partyMast = new PartyMast()
        };
        DefaultState = "#PLACES15";
        // StateId selects which districts GetDistrictList returns.
        StateId = DefaultState;
        GetDistrictList = await UIServices.GetDistrictList(StateId);
        ValayaList = await UIServices.GetValayaList();
    }
    #endregion
    #region Radzen
    /// <summary>
    /// Filled by the reference capture in BuildRenderTree; ExportClick reads its Query, so it must
    /// be set before an export runs, which holds because the buttons sit in this grid's header.
    /// </summary>
    protected RadzenDataGrid<MemListGrid> radzenDataGrid;
    /// <summary>
    /// Private copies that are bound to the dropdown Value attributes, kept in step with the public
    /// get* fields by the change handlers.
    /// </summary>
    string CountryId = string.Empty;
    string StateId = string.Empty;
    string DistrictId = string.Empty;
    string TalukId = string.Empty;
    /// <summary>
    /// The grid calls this on paging, sorting and filtering, and the change handlers call it
    /// directly; it stores the result in MemberListGrid and MemberCount, which the grid shows on
    /// the next render.
    /// </summary>
    protected async System.Threading.Tasks.Task MemListGridLoadData(LoadDataArgs args)
    {
        try
        {
            if (!string.IsNullOrEmpty(SearchFilter))
            {
                args.Filter = SearchFilter;
            }
            // Passes the current district, taluk and area ids with the grid arguments; any of them
            // may be null when that filter is cleared.
            var Result = await UIServices.MemAreaListGrid(args, getDistrictId, getTalukId, getAreaId);
            if (Result.IsValid)
            {
                MemberListGrid = Result.Value;
                MemberCount = Result.Count;
            }
            else
            {
                // On an invalid result the previous rows and count stay in place and the error
                // model is shown in ErrorPopup under the parameter name Errors.
                await DialogService.OpenAsync<ErrorPopup>("Sorry... There Is Error while Loading Data", new Dictionary<string, object>() { { "Errors", Result.ErrorModel } });
            }
        }
        catch (Exception EX)
        {

            // Any exception from the service call is shown as an alert instead of propagating to
            // the grid.
            await DialogService.Alert(EX.Message, "", new AlertOptions() { OkButtonText = "OK" });
        }
    }
    #endregion
    #region OnDistrictValueChanged
    /// <summary>
    /// Handles a district selection or clear and reloads the grid with the new district filter.
    /// </summary>
    async System.Threading.Tasks.Task OnDistrictValueChanged(string getDistrictId)
    {
        // Clearing the district also disables the taluk dropdown through the DistrictId == null
        // check in the render.
        if (string.IsNullOrEmpty(getDistrictId))
        {
            DistrictId = null;
            this.getDistrictId = null;
            await MemListGridLoadData(new LoadDataArgs());
            return;
        }
        else
        {
            // The taluk list is fetched for the new district, and the taluk selection is reset to
            // null.
            GetTalukList = await UIServices.GetTalukList(getDistrictId);
            this.getDistrictId = getDistrictId;
            DistrictId = getDistrictId;
            this.getTalukId = null;
            TalukId = null;
            // A fresh LoadDataArgs carries none of the grid's current paging or sort settings;
            // only SearchFilter, if set, is added as the filter.
            await MemListGridLoadData(new LoadDataArgs());
        }
    }
    #endregion
    
    #region OnValayaValueChnaged
    /// <summary>
    /// The Valaya list is fetched again on every selection before the chosen id is stored in
    /// getAreaId and the grid is reloaded.
    /// </summary>
    async System.Threading.Tasks.Task OnValayaValueChanged(string AreaId)
    {
        ValayaList = await UIServices.GetValayaList();
        getAreaId = AreaId;
        await MemListGridLoadData(new LoadDataArgs());
    }
    #endregion
    #region OnTalukValueChanged
    /// <summary>
    /// Stores the taluk id in both fields; a cleared taluk arrives as null or empty and is passed
    /// on unchanged.
    /// </summary>
    async System.Threading.Tasks.Task OnTalukValueChanged(string getTalukId)
    {
        this.getTalukId = getTalukId;
        TalukId = getTalukId;
        await MemListGridLoadData(new LoadDataArgs());
    }
    #endregion
    #region ExportClick
    /// <summary>
    /// Exports with the grid's current order and filter and a fixed column selection, titled
    /// "Member Area list", plus the three filter ids. Any format other than "csv" or "xlsx" does
    /// nothing.
    /// </summary>
    protected async System.Threading.Tasks.Task ExportClick(string selectedFormat, string getDistrictId, string getTalukId, string getAreaId)
    {
        if (selectedFormat == "csv") { await UIServices.ExportCompanydetsToCSV(new Query() { OrderBy = radzenDataGrid.Query.OrderBy, Filter = radzenDataGrid.Query.Filter, Expand = "", Select = "Name,MobileNo,Email,AadharIdNo,Accountk,MemberPlan" }, "Member Area list", getDistrictId, getTalukId, getAreaId); }
        if (selectedFormat == "xlsx") { await UIServices.ExportCompanydetsToExcel(new Query() { OrderBy = radzenDataGrid.Query.OrderBy, Filter = radzenDataGrid.Query.Filter, Expand = "", Select = "Name,MobileNo,Email,AadharIdNo,Accountk,MemberPlan" }, "Member Area list", getDistrictId, getTalukId, getAreaId); }
    }
    #endregion
    #region BuildRenderTree
    /// <summary>
    /// Builds the page by hand; sequence numbers are fixed per call site so the diffing between
    /// renders can match elements.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<style>\r\n    .ExportClick {\r\n        background-color: green;\r\n    }\r\n</style>");
        // Ends the render early with only the loading panel until OnInitializedAsync has finished.
        if (!isReadyToLoad)
        {
            builder.OpenComponent<Loading>(1);
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<PageTitle>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(title => title.AddContent(4, "Member Area List")));
        builder.CloseComponent();

        builder.OpenComponent<RadzenContent>(5);
        builder.AddAttribute(6, "Container", "main");
        builder.AddAttribute(7, "class", "h-100");
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<RadzenCard>(9);
            content.AddAttribute(10, "Style", "overflow:auto");
            content.AddAttribute(11, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<RadzenRow>(12);
                card.AddAttribute(13, "class", "mt-2");
                card.AddAttribute(14, "ChildContent", (RenderFragment)(row => row.AddMarkupContent(15, "<h4>Member area wise list</h4>")));
                card.CloseComponent();

                card.OpenComponent<RadzenRow>(16);
                card.AddAttribute(17, "class", "mt-2");
                card.AddAttribute(18, "ChildContent", (RenderFragment)(row =>
                {
                    row.OpenComponent<RadzenColumn>(19);
                    row.AddAttribute(20, "SizeMD", 12);
                    row.AddAttribute(21, "Style", "justify-content:flex-end;");
                    row.AddAttribute(22, "ChildContent", (RenderFragment)(filters =>
                    {
                        // District filter; its ValueChanged goes to OnDistrictValueChanged, which
                        // also reloads the taluk list.
                        filters.OpenComponent<RadzenDropDown<string>>(23);
                        filters.AddAttribute(24, "Data", GetDistrictList);
                        filters.AddAttribute(25, "Value", DistrictId);
                        filters.AddAttribute(26, "ValueChanged", EventCallback.Factory.Create<string>(this, OnDistrictValueChanged));
                        filters.AddAttribute(27, "Style", "margin-bottom:10px;");
                        filters.AddAttribute(28, "Placeholder", "Select District");
                        filters.AddAttribute(29, "ValueProperty", "DistrictId");
                        filters.AddAttribute(30, "TextProperty", "PlaceName");
                        filters.AddAttribute(31, "AllowClear", true);
                        filters.AddAttribute(32, "AllowFiltering", true);
                        filters.AddAttribute(33, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                        filters.CloseComponent();

                        // Taluk filter, bound to GetTalukList, which is first filled when a
                        // district is chosen; the dropdown stays disabled while DistrictId is
                        // null.
                        filters.OpenComponent<RadzenDropDown<string>>(34);
                        filters.AddAttribute(35, "Value", TalukId);
                        filters.AddAttribute(36, "Data", GetTalukList);
                        filters.AddAttribute(37, "ValueChanged", EventCallback.Factory.Create<string>(this, OnTalukValueChanged));
                        filters.AddAttribute(38, "ValueProperty", "TalukId");
                        filters.AddAttribute(39, "TextProperty", "PlaceName");
                        filters.AddAttribute(40, "AllowClear", true);
                        filters.AddAttribute(41, "AllowFiltering", true);
                        filters.AddAttribute(42, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                        filters.AddAttribute(43, "Placeholder", "Select Taluk");
                        filters.AddAttribute(44, "Disabled", DistrictId == null);
                        filters.AddAttribute(45, "Style", "margin-bottom:10px;margin-right: 2px;");
                        filters.CloseComponent();

                        // The Valaya filter is rendered only when the first GetSdid value is "2".
                        if (Sdid == "2")
                        {
                            filters.OpenComponent<RadzenDropDown<string>>(46);
                            // The shown value comes from partyMastModel.partyMast.AreaId, while
                            // the selection itself is stored in getAreaId by OnValayaValueChanged.
                            filters.AddAttribute(47, "Value", partyMastModel.partyMast.AreaId);
                            filters.AddAttribute(48, "Data", ValayaList);
                            filters.AddAttribute(49, "ValueChanged", EventCallback.Factory.Create<string>(this, OnValayaValueChanged));
                            filters.AddAttribute(50, "Placeholder", "Select Valaya");
                            filters.AddAttribute(51, "Style", "margin-bottom:10px;");
                            filters.AddAttribute(52, "ValueProperty", "AllMastId");
                            filters.AddAttribute(53, "TextProperty", "Name");
                            filters.AddAttribute(54, "AllowClear", true);
                            filters.AddAttribute(55, "AllowFiltering", true);
                            filters.AddAttribute(56, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                            filters.CloseComponent();
                        }
                    }));
                    row.CloseComponent();

                    row.OpenComponent<RadzenColumn>(57);
                    row.AddAttribute(58, "SizeMD", 12);
                    row.AddAttribute(59, "Style", "justify-content:flex-end");
                    row.AddAttribute(60, "ChildContent", (RenderFragment)(column =>
                    {
                        column.OpenElement(61, "div");
                        column.AddAttribute(62, "style", "overflow-x: auto; width: 100%;");
                        // The grid gets its rows through LoadData instead of filtering or paging
                        // itself, so Data and Count always reflect the last successful service
                        // call.
                        column.OpenComponent<RadzenDataGrid<MemListGrid>>(63);
                        column.AddAttribute(64, "ShowPagingSummary", true);
                        column.AddAttribute(65, "Data", MemberListGrid);
                        column.AddAttribute(66, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, MemListGridLoadData));
                        column.AddAttribute(67, "Count", MemberCount);
                        column.AddAttribute(68, "AllowFiltering", true);
                        column.AddAttribute(69, "FilterMode", FilterMode.SimpleWithMenu);
                        column.AddAttribute(70, "AllowSorting", true);
                        column.AddAttribute(71, "ColumnWidth", "175px");
                        column.AddAttribute(72, "AllowPaging", true);
                        column.AddAttribute(73, "PageNumbersCount", 5);
                        // With PageSize 20 and, for example, a count of 45, the pager shows three
                        // pages.
                        column.AddAttribute(74, "PageSize", 20);
                        column.AddAttribute(75, "HeaderTemplate", (RenderFragment)(header =>
                        {
                            header.OpenComponent<RadzenStack>(76);
                            header.AddAttribute(77, "Orientation", Orientation.Horizontal);
                            header.AddAttribute(78, "AlignItems", AlignItems.Center);
                            header.AddAttribute(79, "Gap", "1rem");
                            header.AddAttribute(80, "Wrap", FlexWrap.NoWrap);
                            header.AddAttribute(81, "ChildContent", (RenderFragment)(stack =>
                            {
                                stack.OpenComponent<RadzenButton>(82);
                                stack.AddAttribute(83, "Variant", Variant.Flat);
                                stack.AddAttribute(84, "Text", "Export Excel");
                                stack.AddAttribute(85, "Icon", "file_download");
                                // The lambda reads the filter fields when the button is clicked,
                                // so the export uses the filters selected at that moment.
                                stack.AddAttribute(86, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, args => ExportClick("xlsx", getDistrictId, getTalukId, getAreaId)));
                                stack.CloseComponent();

                                stack.OpenComponent<RadzenButton>(87);
                                stack.AddAttribute(88, "Variant", Variant.Flat);
                                stack.AddAttribute(89, "Text", "Export Csv");
                                stack.AddAttribute(90, "Icon", "file_download");
                                stack.AddAttribute(91, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, args => ExportClick("csv", getDistrictId, getTalukId, getAreaId)));
                                stack.CloseComponent();
                            }));
                            header.CloseComponent();
                        }));
                        column.AddAttribute(92, "Columns", (RenderFragment)(columns =>
                        {
                            // Each Property string must match a MemListGrid property name, since
                            // the columns are bound by name.
                            columns.OpenComponent<RadzenDataGridColumn<MemListGrid>>(93);
                            columns.AddAttribute(94, "Property", "Name");
                            columns.AddAttribute(95, "Title", "Name");
                            columns.CloseComponent();

                            columns.OpenComponent<RadzenDataGridColumn<MemListGrid>>(96);
                            columns.AddAttribute(97, "Property", "MobileNo");
                            columns.AddAttribute(98, "Title", "Mobile Number");
                            columns.CloseComponent();

                            columns.OpenComponent<RadzenDataGridColumn<MemListGrid>>(99);
                            columns.AddAttribute(100, "Property", "AadharIdNo");
                            columns.AddAttribute(101, "Title", "Aadhar Id Number");
                            columns.CloseComponent();

                            columns.OpenComponent<RadzenDataGridColumn<MemListGrid>>(102);
                            columns.AddAttribute(103, "Property", "MemberPlan");
                            columns.AddAttribute(104, "Title", "Plan");
                            columns.CloseComponent();

                            columns.OpenComponent<RadzenDataGridColumn<MemListGrid>>(105);
                            columns.AddAttribute(106, "Property", "TradeCode");
                            columns.AddAttribute(107, "Title", "Member No.");
                            columns.CloseComponent();

                            columns.OpenComponent<RadzenDataGridColumn<MemListGrid>>(108);
                            columns.AddAttribute(109, "Property", "CDt");
                            columns.AddAttribute(110, "Title", "Created Date");
                            columns.CloseComponent();

                            columns.OpenComponent<RadzenDataGridColumn<MemListGrid>>(111);
                            columns.AddAttribute(112, "Property", "Email");
                            columns.AddAttribute(113, "Title", "Email ID");
                            columns.CloseComponent();

                            columns.OpenComponent<RadzenDataGridColumn<MemListGrid>>(114);
                            columns.AddAttribute(115, "Property", "Valaya");
                            columns.AddAttribute(116, "Title", "Valaya");
                            columns.CloseComponent();
                        }));
                        // Stores the grid instance after each render so ExportClick can read its
                        // Query.
                        column.AddComponentReferenceCapture(117, value => radzenDataGrid = (RadzenDataGrid<MemListGrid>)value);
                        column.CloseComponent();
                        column.CloseElement();
                    }));
                    row.CloseComponent();
                }));
                card.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }
    #endregion
}
