/*
 * Blazor page that lists member registrations awaiting approval and lets an operator approve or
 * reject each one through UIServices calls. What it renders depends on viewState: 1 shows a
 * server-paged Radzen grid fed by MemListGridLoadData, and 2 shows a rejection form opened by
 * OnCancelClick. Approval first decides between a renewal and a new account using GetAcmastRecord.
 * For a new account it creates the account and then updates it, then updates and posts the bill
 * and, for a new member, the party record, before moving to the ID card page. Rejection posts the
 * bill with a rejected status, mails the reason and moves to the cancelled list. The three models
 * and the shared EntryResponse carry state between these steps, so the grid must have loaded at
 * least once before either button is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Base.ViewModel;
using Base.ViewModel.GeneralModel;
using Radzen;
using Radzen.Blazor;
using AutoMapper;
using Membership.ViewModel;
using Membership.ViewModel.Models;
using Membership.Shared.Components;
using Membership.Client.Services;
using Membership.Client.Shared.MainLayout;

namespace Membership.Client.Pages.Registration
{
    /// <summary>
    /// Routed at /ApprovalPending inside MainLayout; all of its markup is produced in
    /// BuildRenderTree below.
    /// </summary>
    [Layout(typeof(MainLayout))]
    [Route("/ApprovalPending")]
    public class ApprovalPendingList : BaseComponent
    {
        /// <summary>
        /// Sdid is refreshed from GetSdid on each grid load and passed to GetMemShipAcNoSetting.
        /// BillMastId holds the bill picked by Reject until Continue posts it.
        /// </summary>
        private string Sdid; string BillMastId = string.Empty;
        /// <summary>
        /// radzenDataGrid receives the rendered grid instance through the reference capture in
        /// BuildRenderTree.
        /// </summary>
        protected RadzenDataGrid<MemListGrid> radzenDataGrid; protected List<IdNameModel> SearchColumnOptions = new();
        [Inject] protected IJSRuntime JSRuntime { get; set; }
        /// <summary>
        /// 1 renders the pending grid and 2 renders the rejection form. Only OnInitializedAsync and
        /// OnCancelClick set it; the form is left by navigating to another page.
        /// </summary>
        private short viewState { get; set; }
        [Inject] protected NavigationManager UriHelper { get; set; }
        [Inject] protected DialogService DialogService { get; set; }
        [Inject] protected TooltipService TooltipService { get; set; }
        [Inject] protected ContextMenuService ContextMenuService { get; set; }
        [Inject] protected NavigationManager navigationManager { get; set; }
        /// <summary>
        /// Loaded in OnApproveClick only when a row has an AreaId, to map that id to the RefNo
        /// stored as the account's RefAcmastId.
        /// </summary>
        protected IEnumerable<AllMast>? ValayaList { get; set; }
        /// <summary>
        /// Choices for the Membership Head dropdown, loaded from the reject account of the row's
        /// membership setting.
        /// </summary>
        protected IEnumerable<AcMast>? AcMastList { get; set; }
        [Inject]
        protected NotificationService NotificationService { get; set; }
        /// <summary>
        /// Although declared as a parameter, this is overwritten: OnApproveClick sets RegRenewal or
        /// RegPlanChange and GenerateIdCard sets Staff. Whatever value remains steers PostBillMast
        /// and disables the head dropdown.
        /// </summary>
        [Parameter] public string RegType { get; set; }
        /// <summary>
        /// These three models are recreated empty on every grid load, so anything written to them
        /// before a page, sort or filter change is lost. The click handlers dereference them
        /// without null checks and depend on that load having run.
        /// </summary>
        protected BillMastModel? BillMastModel { get; set; }
        protected PartyMastModel? PartyMastModel { get; set; }
        protected AcMastModel AcMastModel { get; set; }
        [Inject] protected UIServices UIServices { get; set; }
        /// <summary>
        /// MemberListGrid and MemberCount are the current page of rows and the total row count
        /// reported by the service; Count lets the grid page over rows it has not fetched.
        /// </summary>
        protected IEnumerable<MemListGrid> MemberListGrid { get; set; }
        protected IEnumerable<MemShipAcNoSetting> MemShipAcNoSetting { get; set; }
        protected int MemberCount { get; set; } protected string SearchFilter { get; set; }
        /// <summary>
        /// Result of GetSdid; its first entry becomes Sdid only when the list has at least two
        /// entries.
        /// </summary>
        public List<string>? DataList { get; set; }
        private IMapper Mapper { get; set; }
        protected override async Task OnInitializedAsync()
        {
            // No data is fetched here. The grid calls MemListGridLoadData itself on first render
            // and on every page, sort or filter change.
            viewState = 1;
        }
        /// <summary>
        /// Handles the grid's LoadData event: it resets the models, refreshes Sdid, then fetches
        /// from GetApprovalPendingList the page described by args (skip, top, filter and order).
        /// </summary>
        protected async Task MemListGridLoadData(LoadDataArgs args)
        {
            try
            {
                // Initialize your models
                PartyMastModel = new PartyMastModel { partyMast = new PartyMast() };
                AcMastModel = new AcMastModel { acMast = new AcMast() };
                // BillMast's nested parts are created here because the approve and reject steps
                // write into BillAdd and NarrationX, and the rejection textbox binds to
                // NarrationX.Narration.
                BillMastModel = new BillMastModel { BillMast = new BillMast() { ItRef_F = new ItRef_F(), BillAdd = new BillAdd(), BillPayMode = new BillPayMode(), NarrationX = new NarrationX() } };
                DataList = await UIServices.GetSdid();
                // With fewer than two entries Sdid keeps its previous value, which is null before
                // any load has set it. For example, a one-entry list leaves Sdid unchanged.
                if (DataList.Count >= 2)
                {
                    Sdid = DataList[0];
                }
                // Value holds the rows for the requested page and Count the total across all
                // pages. For example, Count 23 with PageSize 10 gives three pages in the pager.
                DataResult<MemListGrid> gridData = await UIServices.GetApprovalPendingList(args);
                this.MemberListGrid = gridData.Value;
                this.MemberCount = gridData.Count;
            }
            catch (Exception ex)
            {
                // Any failure, including a null DataList, becomes an error toast instead of
                // propagating, and the grid keeps its previous rows and count.
                NotificationService.Notify(new NotificationMessage
                {
                    Severity = NotificationSeverity.Error,
                    Summary = "Error",
                    Detail = ex.Message ?? "",
                });
            }
        }
        /// <summary>
        /// Approves one row. The membership setting for the row's ItMastId and Sdid names the
        /// account to search. An existing account record for the party makes this a renewal;
        /// otherwise a new account is created first.
        /// </summary>
        protected async Task OnApproveClick(MemListGrid res)
        {
            var MemShipAc = await UIServices.GetMemShipAcNoSetting(res!.ItMastId!, Sdid!, 1);
            var check = await UIServices.GetAcmastRecord(MemShipAc.AcmastID, res.PartyMastId);
            // A found record means the party already holds this membership account. The bill is
            // tied to that account's id, and all account creation below is skipped.
            if (check != null)
            {
                RegType = "RegRenewal";
                AcMastModel.acMast.BillMastId = res.BillMastId;
                BillMastModel.BillMast.AcSubId = check.AcMastId; // the renewal bill stays on the member's account
            }
            else { RegType = "RegPlanChange"; }

            if (RegType != "RegRenewal")
            {
                // AreaId is optional; when it is present, the matching Valaya entry's RefNo
                // becomes the account's RefAcmastId.
                if (!(string.IsNullOrEmpty(res.AreaId)))
                {
                    ValayaList = await UIServices.GetValayaList();
                    var valaya = ValayaList!.FirstOrDefault(i => i.AllMastId! == res.AreaId!);
                    AcMastModel.acMast.RefAcmastId = valaya!.RefNo;
                }
                // Copies the registration's personal details from the grid row into the account;
                // DesignationId receives the row's ItMastId.
                AcMastModel.acMast.Name = res.Name;
                AcMastModel.acMast.Add1 = res.Add1; AcMastModel.acMast.Add2 = res.Add2;
                AcMastModel.acMast.AcMastId = res.AcMastId;
                AcMastModel.acMast.BillMastId = res.BillMastId;
                AcMastModel.acMast.DesignationId = res.ItMastId!;
                AcMastModel.acMast.Email = res.Email;
                AcMastModel.acMast.MobileNo = res.MobileNo;
                AcMastModel.acMast.PartyMastId = res.PartyMastId;
                AcMastModel.acMast.Pname = res.Pname;
                AcMastModel.acMast.Prelation = res.Prelation;
                AcMastModel.acMast.sex = res.Sex;
                AcMastModel.acMast.Post = res.Post;
                AcMastModel.acMast.PinCode = res.PinCode;
            
                // First post of the new account. An invalid response ends the approval before the
                // bill or party record is changed.
                EntryResponse = await UIServices.PostAcMast(AcMastModel);
                if (EntryResponse.IsValid == false)
                {
                    return;
                }
                // The new account id becomes the bill's AcSubId, just as the renewal path uses the
                // existing account's id.
                BillMastModel.BillMast.AcSubId = EntryResponse.Id;
                // Reads back the stored account to get its parent head, party id and mobile
                // number. These are copied onto PartyMastModel, which PostBillMast saves later.
                var AcHead = await UIServices.GetAcmastDet(EntryResponse.Id);
                PartyMastModel.partyMast.MemId = AcHead.AcMastId;
                PartyMastModel.partyMast.MemHdId = AcHead.AcParentId;
                PartyMastModel.partyMast.MobileNo = AcHead.MobileNo;
                // Reached only after a valid first post. The account is posted again as an Update
                // with the server-assigned id and party id, and IsClosed set to 1.
                if (EntryResponse.IsValid == true)
                {
                    AcMastModel.acMast.PartyMastId = AcHead.PartyMastId;
                    AcMastModel.acMast.AcMastId = EntryResponse.Id;
                    AcMastModel.acMast.IsClosed = 1;
                    AcMastModel.EntryEnum = EntryEnum.Update;
                    EntryResponse = await UIServices.PostAcMast(AcMastModel);
                    if (EntryResponse.IsValid == false)
                    {
                        return;
                    }
                }
            }
            // Both paths meet here with AcMastModel.acMast.BillMastId set to the row's bill.
            // AcHeadId is cleared, whereas the reject path fills it with the chosen head.
            BillMastModel.BillMast.AcHeadId = string.Empty;
            BillMastModel.BillMast.BillMastId = AcMastModel.acMast.BillMastId;
            EntryResponse = await UIServices.UpdateBillMast(BillMastModel);
            // On success the bill id returned by UpdateBillMast is kept and the bill is marked
            // approved (T 0, StockAge 1, narration Approved). PostBillMast then saves it and, for
            // a new member, the party record.
            if (EntryResponse.IsValid)
            {
                BillMastModel.BillMast.BillMastId = EntryResponse.Id;
                BillMastModel.BillMast.T = 0;    //0-ApprovedbyAdmin
                BillMastModel.BillMast.NarrationX.Narration = "Approved";
                BillMastModel.BillMast.BillAdd.StockAge = 1; //1-Confirmed or Approved...
                await PostBillMast();
            }
                // EntryResponse here comes from PostBillMast when the update succeeded, or from
                // UpdateBillMast otherwise, so AcSubId takes that response's Id.
                BillMastModel.BillMast.AcSubId = EntryResponse.Id;
            // Renewals stop here, since PostBillMast has already sent them to MemberList.
            if (RegType == "RegRenewal") { return; }
            // A new member gets an ID card only if the last bill response was valid.
            if (EntryResponse.IsValid)
            {
                await GenerateIdCard();
            }
        }
        /// <summary>
        /// Opens the rejection form for one row. viewState is set before the awaits, so the form
        /// can render once with the previous AcMastList, then render again when the reject accounts
        /// arrive.
        /// </summary>
        protected async Task OnCancelClick(MemListGrid res)
        {
            viewState = 2;
            var MemShipAc = await UIServices.GetMemShipAcNoSetting(res!.ItMastId!, Sdid!, 1);
            // The dropdown lists accounts under the setting's RejectAcmastID. The row's bill id
            // and email are kept for btnContinueClick.
            AcMastList = await UIServices.GetAcmast(MemShipAc.RejectAcmastID);
            BillMastId = res!.BillMastId!;
            AcMastModel.acMast.Email = res!.Email;
        }
        /// <summary>
        /// Submits a rejection using state left by OnCancelClick and the form: the stored bill id,
        /// the head chosen in the dropdown (held in acMast.AcMastId) and the reason typed into
        /// Narration.
        /// </summary>
        protected async Task btnContinueClick()
        {
            BillMastModel.BillMast.BillMastId = BillMastId;
            BillMastModel.BillMast.AcHeadId = AcMastModel.acMast.AcMastId;
            EntryResponse = await UIServices.UpdateBillMast(BillMastModel);
            if (EntryResponse.IsValid)
            {
                // Unlike approval, the stored id is reused rather than the id returned by
                // UpdateBillMast. T 1 marks the bill rejected, and StockAge is set to 2.
                BillMastModel.BillMast.BillMastId = BillMastId;
                BillMastModel.BillMast.T = 1;    //1-Rejected
                BillMastModel.BillMast.BillAdd.StockAge = 2;
                // PostBillMast also posts PartyMastModel unless RegType is RegRenewal.
                await PostBillMast();
                string Email = AcMastModel.acMast.Email!;
                string Reason = BillMastModel.BillMast.NarrationX.Narration;
                // The mail carries the typed reason. A failed send only skips the success alert;
                // the page still moves to CancelledList.
                var result = await UIServices.SendRejectMail(Email, Reason);
                if (result.IsValid)
                {
                    await DialogService.Alert("The Email has been sent to the User", "Success");
                }
                navigationManager.NavigateTo($"CancelledList", false);
            }
        }
        /// <summary>
        /// Sends a newly approved member to the ID card page. RegType is overwritten with Staff and
        /// passed in the query string together with the account's mobile number and id. Both values
        /// must be non-null, because GetBytes and EscapeDataString throw on null.
        /// </summary>
        public async Task GenerateIdCard()
        {
            RegType = "Staff";
            // Ensure parameters are properly encoded to avoid errors with special characters
            var MobileNo = Uri.EscapeDataString(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(AcMastModel.acMast.MobileNo)));
            var AcMastId = Uri.EscapeDataString(AcMastModel.acMast.AcMastId);
            var encodedRegType = Uri.EscapeDataString(RegType);

            navigationManager.NavigateTo($"GenAuthIdCard?MobileNo={MobileNo}&AcMastId={AcMastId}&RegType={encodedRegType}", false);
        }
        /// <summary>
        /// Dropdown Change handler. It stores the selected head in acMast.AcMastId, which
        /// btnContinueClick sends as the bill's AcHeadId; a null selection would throw on ToString.
        /// </summary>
        private async Task OnHeadChange(object AcmastId)
        {
            AcMastModel.acMast.AcMastId = AcmastId.ToString();
            AcMastModel.acMast.AcMastId = AcmastId.ToString();
        }
        /// <summary>
        /// Shared by approve and reject after UpdateBillMast, and it does nothing unless that
        /// response is valid. Otherwise it posts the bill as an Update with Shift 1 and overwrites
        /// EntryResponse with the result of that post.
        /// </summary>
        private async Task PostBillMast()
        {
            if (EntryResponse.IsValid)
            {
                BillMastModel.BillMast.Shift = 1;
                BillMastModel.EntryEnum = EntryEnum.Update;
                EntryResponse = await UIServices.PostBillMast(BillMastModel);            
                // Renewals leave the page here without saving the party record. Every other
                // RegType posts PartyMastModel as an Update and replaces the model with the one
                // the service returns.
                if (RegType == "RegRenewal")
                {
                    navigationManager.NavigateTo($"MemberList", false);
                    return;
                }
                PartyMastModel.EntryEnum = EntryEnum.Update;
                PartyMastModel = await UIServices.PostPartyMast(PartyMastModel);
            }
        }

        /// <summary>
        /// Builds both views by hand. Sequence numbers are fixed literals so Blazor's diff can
        /// match frames between renders, and only the block for the current viewState is emitted.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Member List")));
            builder.CloseComponent();
            if (viewState == 1)
            {
                builder.OpenComponent<RadzenRow>(3);
                builder.AddAttribute(4, "ChildContent", (RenderFragment)(row =>
                {
                    row.OpenComponent<RadzenColumn>(5);
                    row.AddAttribute(6, "Size", 12);
                    row.AddAttribute(7, "ChildContent", (RenderFragment)(col =>
                    {
                        col.OpenComponent<RadzenText>(8);
                        col.AddAttribute(9, "Text", "Approval Pending List");
                        col.AddAttribute(10, "class", "mb-4");
                        col.AddAttribute(11, "Style", "font-size:30px");
                        col.CloseComponent();
                    }));
                    row.CloseComponent();
                }));
                builder.CloseComponent();
                builder.OpenComponent<RadzenCard>(13);
                builder.AddAttribute(14, "Style", "scroll-behavior:auto;");
                builder.AddAttribute(15, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<RadzenContent>(16);
                    card.AddAttribute(17, "Container", "main");
                    card.AddAttribute(18, "class", "h-100");
                    card.AddAttribute(19, "ChildContent", (RenderFragment)(content =>
                    {
                        content.OpenElement(20, "div");
                        content.AddAttribute(21, "style", "overflow-x: auto; scroll-behavior:auto;");
                        // Server-side grid: LoadData hands paging, sorting and filtering to
                        // MemListGridLoadData, and Count supplies the total so the pager can offer
                        // pages not yet fetched. With PageSize 10 and PageNumbersCount 5, at most
                        // five page links show at once.
                        content.OpenComponent<RadzenDataGrid<MemListGrid>>(22);
                        content.AddAttribute(23, "ShowPagingSummary", true);
                        content.AddAttribute(24, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, MemListGridLoadData));
                        content.AddAttribute(25, "Count", MemberCount);
                        content.AddAttribute(26, "Data", MemberListGrid);
                        content.AddAttribute(27, "AllowFiltering", true);
                        content.AddAttribute(28, "FilterMode", FilterMode.SimpleWithMenu);
                        content.AddAttribute(29, "AllowSorting", true);
                        content.AddAttribute(30, "ShowEmptyMessage", true);
                        content.AddAttribute(31, "ColumnWidth", "100px");
                        content.AddAttribute(32, "AllowPaging", true);
                        content.AddAttribute(33, "PageNumbersCount", 5);
                        content.AddAttribute(34, "PageSize", 10);
                        content.AddAttribute(35, "Columns", (RenderFragment)(columns =>
                        {
                            columns.OpenComponent<RadzenDataGridColumn<MemListGrid>>(36);
                            columns.AddAttribute(37, "Property", "Name");
                            columns.AddAttribute(38, "Title", "Name");
                            columns.CloseComponent();
                            columns.OpenComponent<RadzenDataGridColumn<MemListGrid>>(40);
                            columns.AddAttribute(41, "Property", "MobileNo");
                            columns.AddAttribute(42, "Title", "Mobile Number");
                            columns.CloseComponent();
                            columns.OpenComponent<RadzenDataGridColumn<MemListGrid>>(44);
                            columns.AddAttribute(45, "Property", "AadharIdNo");
                            columns.AddAttribute(46, "Title", "Aadhar Id Number");
                            columns.CloseComponent();
                            columns.OpenComponent<RadzenDataGridColumn<MemListGrid>>(48);
                            columns.AddAttribute(49, "Property", "MemberPlan");
                            columns.AddAttribute(50, "Title", "Plan");
                            columns.CloseComponent();
                            columns.OpenComponent<RadzenDataGridColumn<MemListGrid>>(52);
                            columns.AddAttribute(53, "Property", "Email");
                            columns.AddAttribute(54, "Title", "Email ID");
                            columns.CloseComponent();
                            columns.OpenComponent<RadzenDataGridColumn<MemListGrid>>(56);
                            columns.AddAttribute(57, "Width", "50px");
                            columns.AddAttribute(58, "Filterable", false);
                            // Each row's Approve button captures that row's MemListGrid and passes
                            // it to OnApproveClick.
                            columns.AddAttribute(59, "Template", (RenderFragment<MemListGrid>)(data => button =>
                            {
                                button.OpenComponent<RadzenButton>(60);
                                button.AddAttribute(61, "Text", "Approve");
                                button.AddAttribute(62, "ButtonStyle", ButtonStyle.Danger);
                                button.AddAttribute(63, "Size", ButtonSize.Small);
                                button.AddAttribute(64, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, args => OnApproveClick(data)));
                                button.CloseComponent();
                            }));
                            columns.CloseComponent();
                            columns.OpenComponent<RadzenDataGridColumn<MemListGrid>>(66);
                            columns.AddAttribute(67, "Width", "40px");
                            columns.AddAttribute(68, "Filterable", false);
                            // Reject passes the row to OnCancelClick, which switches this
                            // component to the rejection form.
                            columns.AddAttribute(69, "Template", (RenderFragment<MemListGrid>)(data => button =>
                            {
                                button.OpenComponent<RadzenButton>(70);
                                button.AddAttribute(71, "Text", "Reject");
                                button.AddAttribute(72, "ButtonStyle", ButtonStyle.Primary);
                                button.AddAttribute(73, "Size", ButtonSize.Small);
                                button.AddAttribute(74, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, args => OnCancelClick(data)));
                                button.CloseComponent();
                            }));
                            columns.CloseComponent();
                        }));
                        // Keeps the grid instance in radzenDataGrid once it is rendered.
                        content.AddComponentReferenceCapture(75, value => radzenDataGrid = (RadzenDataGrid<MemListGrid>)value);
                        content.CloseComponent();
                        content.CloseElement();
                    }));
                    card.CloseComponent();
                }));
                builder.CloseComponent();
            }
            // Rejection form, shown after OnCancelClick sets viewState to 2.
            if (viewState == 2)
            {
                builder.OpenComponent<RadzenCard>(76);
                builder.AddAttribute(77, "Style", "width:500px");
                builder.AddAttribute(78, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<RadzenPanel>(79);
                    card.AddAttribute(80, "ChildContent", (RenderFragment)(panel =>
                    {
                        panel.OpenComponent<RadzenContentContainer>(81);
                        panel.AddAttribute(82, "Style", "background-color:blue");
                        panel.AddAttribute(83, "ChildContent", (RenderFragment)(container =>
                        {
                            container.OpenComponent<RadzenFieldset>(84);
                            container.AddAttribute(85, "ChildContent", (RenderFragment)(fieldset =>
                            {
                                fieldset.OpenComponent<RadzenRow>(86);
                                fieldset.AddAttribute(87, "class", "pb-1");
                                fieldset.AddAttribute(88, "ChildContent", (RenderFragment)(row =>
                                {
                                    row.OpenComponent<RadzenColumn>(89);
                                    row.AddAttribute(90, "Size", 12);
                                    row.AddAttribute(91, "SizeMD", 4);
                                    row.AddAttribute(92, "SizeSM", 12);
                                    row.AddAttribute(93, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenLabel>(94);
                                        col.AddAttribute(95, "Component", "TextBox1");
                                        col.AddAttribute(96, "Text", "Membership Head:");
                                        col.AddAttribute(97, "Style", "width: 100%");
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                    row.OpenComponent<RadzenColumn>(99);
                                    row.AddAttribute(100, "Size", 12);
                                    row.AddAttribute(101, "SizeMD", 8);
                                    row.AddAttribute(102, "SizeSM", 12);
                                    row.AddAttribute(103, "ChildContent", (RenderFragment)(col =>
                                    {
                                        // The dropdown shows each account's Account text and
                                        // yields its AcMastId. It is disabled when RegType is
                                        // RegRenewal.
                                        col.OpenComponent<RadzenDropDown<string>>(104);
                                        col.AddAttribute(105, "Value", (object)AcMastModel.acMast.AcMastId);
                                        col.AddAttribute(106, "Data", AcMastList);
                                        col.AddAttribute(107, "TextProperty", "Account");
                                        col.AddAttribute(108, "ValueProperty", "AcMastId");
                                        col.AddAttribute(109, "Placeholder", "Select Membership Head");
                                        col.AddAttribute(110, "Change", EventCallback.Factory.Create<object>(this, OnHeadChange));
                                        col.AddAttribute(111, "Style", "width: 100%");
                                        col.AddAttribute(112, "Disabled", RegType == "RegRenewal");
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                }));
                                fieldset.CloseComponent();
                                fieldset.OpenComponent<RadzenRow>(114);
                                fieldset.AddAttribute(115, "class", "pb-1");
                                fieldset.AddAttribute(116, "ChildContent", (RenderFragment)(row =>
                                {
                                    row.OpenComponent<RadzenColumn>(117);
                                    row.AddAttribute(118, "Size", 12);
                                    row.AddAttribute(119, "SizeMD", 4);
                                    row.AddAttribute(120, "SizeSM", 12);
                                    row.AddAttribute(121, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenLabel>(122);
                                        col.AddAttribute(123, "Component", "TextBox1");
                                        col.AddAttribute(124, "Text", "Remarks:");
                                        col.AddAttribute(125, "Style", "width: 100%");
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                    row.OpenComponent<RadzenColumn>(127);
                                    row.AddAttribute(128, "Size", 12);
                                    row.AddAttribute(129, "SizeMD", 8);
                                    row.AddAttribute(130, "SizeSM", 12);
                                    row.AddAttribute(131, "ChildContent", (RenderFragment)(col =>
                                    {
                                        // Two-way binding written out by hand: Value shows
                                        // Narration, ValueChanged writes typed text back, and
                                        // ValueExpression lets the textbox identify the bound
                                        // field.
                                        col.OpenComponent<RadzenTextBox>(132);
                                        col.AddAttribute(133, "Placeholder", "Enter reason for cancel");
                                        col.AddAttribute(134, "Style", "width:100%");
                                        col.AddAttribute(135, "Value", BillMastModel.BillMast.NarrationX.Narration);
                                        col.AddAttribute(136, "ValueChanged", EventCallback.Factory.Create<string>(this, value => BillMastModel.BillMast.NarrationX.Narration = value));
                                        col.AddAttribute(137, "ValueExpression", (Expression<Func<string>>)(() => BillMastModel.BillMast.NarrationX.Narration));
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                }));
                                fieldset.CloseComponent();
                                fieldset.OpenComponent<RadzenRow>(139);
                                fieldset.AddAttribute(140, "class", "mb-1");
                                fieldset.AddAttribute(141, "ChildContent", (RenderFragment)(row =>
                                {
                                    row.OpenComponent<RadzenColumn>(142);
                                    row.AddAttribute(143, "Size", 12);
                                    row.AddAttribute(144, "SizeMD", 8);
                                    row.AddAttribute(145, "SizeSM", 12);
                                    row.AddAttribute(146, "ChildContent", (RenderFragment)(col =>
                                    {
                                        // Continue runs btnContinueClick with the head and reason
                                        // entered above.
                                        col.OpenComponent<RadzenButton>(147);
                                        col.AddAttribute(148, "Text", "Continue");
                                        col.AddAttribute(149, "ButtonStyle", ButtonStyle.Primary);
                                        col.AddAttribute(150, "Size", ButtonSize.Small);
                                        col.AddAttribute(151, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnContinueClick));
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                }));
                                fieldset.CloseComponent();
                            }));
                            container.CloseComponent();
                        }));
                        panel.CloseComponent();
                    }));
                    card.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

	}
}
