/*
 * Shows a member's ID card, chosen from route parameters that arrive base64-encoded.
 * OnInitializedAsync runs Load first, which decodes the parameters, picks Sdid, fetches the party,
 * membership and ID records through UIServices, and sends the user away with an alert when no card
 * or a rejected status is found. Only after Load does IsReadyToLoad become true; until then
 * BuildRenderTree shows a loading panel. After that it renders either one printable card or, for
 * one fixed RegType value, a tab set with the card, an occupation search grid, the plan list and a
 * renewal form. Sdid decides which card layout is drawn. The render helpers wrap their output in
 * regions so each can number its frames from zero.
 */
using Blazored.LocalStorage;
using Membership.Client.Services;
using Membership.Client.Shared.MainLayout;
using Membership.Shared.Models;
using Membership.ViewModel;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection.Metadata;
using System.Threading.Tasks;
using DataResult = Membership.ViewModel.DataResult<Membership.ViewModel.Models.MemListGrid>;
namespace Membership.Client.Pages.DownloadIdCard
{
    /// <summary>
    /// The UI is built in BuildRenderTree rather than in Razor markup. IsReadOnly and
    /// NavigationManager are used below but not declared here, so they come from BaseComponent.
    /// </summary>
    [Layout(typeof(MainLayout))]
    public class DownloadIdCard : Membership.Shared.Components.BaseComponent
    {
        /// <summary>
        /// Set true by btnSearchClick and by a successful MemListGridLoadData. While false, the
        /// occupation tab leaves out the member grid entirely.
        /// </summary>
        private bool ListEnable;
        /// <summary>
        /// Filled by the component reference capture in RenderOccupationTab each time the grid is
        /// rendered.
        /// </summary>
        protected RadzenDataGrid<MemListGrid> radzenDataGrid;
        private int selectedTabIndex = 0;

        #region Parameters

        /// <summary>
        /// Received base64-encoded. Load replaces it with the decoded UTF-8 text, so every later
        /// lookup and the renewal link use the plain number.
        /// </summary>
        [Parameter] public string MobileNo { get; set; }

        /// <summary>
        /// Decoded in Load only when it is not empty. The empty case leaves it as it arrived.
        /// </summary>
        [Parameter] public string AadharIdNo { get; set; }

        /// <summary>
        /// Copied still encoded into partyMast.ExtCode. Load decodes the property itself only when
        /// RegType is EndUser.
        /// </summary>
        [Parameter] public string PaymentId { get; set; }

        /// <summary>
        /// Never decoded. It is compared as received against enum names, against "Staff" and
        /// against a fixed literal in BuildRenderTree. The renewal buttons overwrite it before
        /// building their link.
        /// </summary>
        [Parameter] public string RegType { get; set; }

        [Parameter] public string RegPath { get; set; }

        /// <summary>
        /// Used only on the Public path of Load, to look up the membership record again for this
        /// account.
        /// </summary>
        [Parameter] public string AcMastId { get; set; }

        #endregion Parameters

        #region Injects

        [Inject] protected IJSRuntime JSRuntime { get; set; }
        [Inject] protected NavigationManager UriHelper { get; set; }

        [Inject] protected DialogService DialogService { get; set; }

        [Inject] protected TooltipService TooltipService { get; set; }

        [Inject] protected ContextMenuService ContextMenuService { get; set; }

        [Inject] protected NotificationService NotificationService { get; set; }

        [Inject] protected ILocalStorageService localStorage { get; set; }

        /// <summary>
        /// Every data fetch on this page goes through this service: plans, payment modes, Sdid,
        /// occupations, ID and party records, status and grid pages.
        /// </summary>
        [Inject] protected UIServices UIServices { get; set; }

        #endregion Injects

        #region Member Properties

        protected ItRef_F ItRef_F { get; set; }
        protected List<AcMast> GetDownloadId { get; set; }
        protected List<IdCardModel> GetIdInf { get; set; }

        protected List<MemberShipView> MemberShipView { get; set; }

        /// <summary>
        /// Party record for the decoded mobile number. Its Name, MobileNo, addresses and AreaId
        /// feed the cards and the renewal links, so it must be set before rendering or navigating.
        /// </summary>
        protected PartyAll PartyAllView { get; set; }
        protected List<PartyAll> PartyAll { get; set; }
        /// <summary>
        /// All ID records for the mobile number. Load keeps only the first one, in MemIdModel.
        /// </summary>
        protected List<MemIdModel> MemIdModelView { get; set; }

        protected bool IsReadyToLoad { get; set; }

        public List<MemShipAcNoSetting> Result { get; set; } = new List<MemShipAcNoSetting>();
        protected AcMast AcMast { get; set; } = new AcMast();

        /// <summary>
        /// Replaced in Load by the first ID record, or by null when none exists. AddPhotoColumn
        /// reads its photo, so the cards need it to be non-null.
        /// </summary>
        protected MemIdModel MemIdModel { get; set; } = new MemIdModel();

        /// <summary>
        /// Membership record. Its Pfix is rewritten in Load, and its TradeCode and start and end
        /// dates are printed on the cards.
        /// </summary>
        protected MemberShipView MemList { get; set; } = new MemberShipView();

        protected IEnumerable<MemListGrid> MemberListGrid { get; set; }

        protected IEnumerable<AllMast> GetOccupationList { get; set; }

        protected int MemListCount { get; set; }
        /// <summary>
        /// When set, it replaces whatever filter the grid passes in to MemListGridLoadData.
        /// </summary>
        protected string SearchFilter { get; set; }

        protected List<string> DataList { get; set; }

        protected IEnumerable<PLCodeMast> PaymentMode { get; set; }

        protected IEnumerable<ITMast> MembershipPlan { get; set; }

        private string ItMastId = string.Empty;
        private string ItMastName = string.Empty;

        protected MemShipAcNoSetting MemShipAcNoSetting { get; set; }

        /// <summary>
        /// Plan settings listed on the Plan View tab, loaded in OnInitializedAsync with Sdid and 1.
        /// RenderPlanTab enumerates it, so it must not be null when that tab renders.
        /// </summary>
        protected List<MemShipAcNoSetting> MemShipAcNoSettingList { get; set; }

        private MenuItemDisplayStyle DisplayStyle = MenuItemDisplayStyle.IconAndText;
        private bool isShowArrow = true;
        /// <summary>
        /// First value from GetSdid, taken only when the service returns at least two values.
        /// Otherwise it stays null, and RenderIdCards draws no card. Values "1", "2" and "Z" each
        /// select a card layout.
        /// </summary>
        private string Sdid;

        /// <summary>
        /// Sets one of four display flags by key: "ID", "Plan", "Occupation" or "Renewal". Any
        /// other key clears all four. Only the "Plan" key triggers a reload of the plan settings
        /// list.
        /// </summary>
        public async Task ShowDisplay(string display)
        {
            DisplayIDCard = display == "ID";
            DisplayPlan = display == "Plan";
            DisplayOccupation = display == "Occupation";
            DisplayRenewal = display == "Renewal";

            if (DisplayPlan == true)
            {
                try
                {
                    MemShipAcNoSettingList = await UIServices.GetMemShipAcNoSettingList(Sdid, 1);
                }
                catch (Exception E)
                {
                    // After the alert, calling again with the exception text as the key switches
                    // every flag off, unless that text happens to equal one of the four keys.
                    await DialogService.Alert(E.Message, "", new AlertOptions() { OkButtonText = "OK" });
                    await ShowDisplay(E.Message);
                }
            }
        }

        private bool DisplayIDCard { get; set; }
        private bool DisplayPlan { get; set; }
        private bool DisplayOccupation { get; set; }
        private bool DisplayRenewal { get; set; }
        protected PartyMastModel partyMastModel { get; set; }
        protected PaymentDet PaymentDet { get; set; }
        protected OrderMast OrderMast { get; set; }

        protected IEnumerable<PlanModel> PlanModel { get; set; }
        #endregion Member Properties

        /// <summary>
        /// Load must run first. It decodes the parameters and sets Sdid, which the plan fetch below
        /// and every render branch depend on.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await Load();

            // From here BuildRenderTree stops showing the loading panel and draws the card or the
            // tabs.
            IsReadyToLoad = true;
            // Makes the ProfilePhoto in AddPhotoColumn read-only.
            IsReadOnly = true;
            var Models = new PlanModel();
            // Plan settings for this Sdid, shown on the Plan View tab.
            MemShipAcNoSettingList = await UIServices.GetMemShipAcNoSettingList(Sdid, 1);
        }

        /// <summary>
        /// Builds partyMastModel from the raw parameters, decodes them, fetches the lists and
        /// records, and then checks three things in order: the card exists, the status is not
        /// rejected, and the EndUser or Public rules hold. A failed check shows an alert and
        /// navigates away. For rejected status on a non-Public type, nothing more is prepared.
        /// </summary>
        private async Task Load()
        {
            // Built before the decoding below, so partyMast holds the mobile, Aadhar and payment
            // values in their encoded form.
            partyMastModel = new PartyMastModel { partyMast = new PartyMast() };
            partyMastModel.partyMast.MobileNo = MobileNo;
            partyMastModel.partyMast.AadharIdNo = AadharIdNo;
            partyMastModel.partyMast.RegType = RegType;
            partyMastModel.partyMast.AcMastId = AcMastId;
            partyMastModel.partyMast.ExtCode = PaymentId;

            // Convert.FromBase64String throws FormatException on text that is not valid base64.
            // Such an exception is not caught here, so it leaves Load and OnInitializedAsync.
            if (string.IsNullOrEmpty(AadharIdNo) == true)
            {
                byte[] DMobId = Convert.FromBase64String(MobileNo);
                MobileNo = System.Text.Encoding.UTF8.GetString(DMobId);
            }
            else
            {
                byte[] DMobId = Convert.FromBase64String(MobileNo);
                byte[] DAadhar = Convert.FromBase64String(AadharIdNo);

                MobileNo = System.Text.Encoding.UTF8.GetString(DMobId);
                AadharIdNo = System.Text.Encoding.UTF8.GetString(DAadhar);
            }

            // Only EndUser registrations carry an encoded payment id. For other types PaymentId is
            // kept exactly as received.
            if (RegType == CV.RegistrationType.EndUser.ToString())
            {
                byte[] Payment = Convert.FromBase64String(PaymentId);
                PaymentId = System.Text.Encoding.UTF8.GetString(Payment);
            }

            PaymentMode = await UIServices.GetPaymentMode();
            MembershipPlan = await UIServices.GetMemTypes();

            DataList = await UIServices.GetSdid();
            // With fewer than two entries Sdid stays null, and no card layout matches it later.
            if (DataList.Count >= 2)
            {
                Sdid = DataList[0];
            }

            //Occupation name get
            GetOccupationList = await UIServices.GetOccupationList();
            // All of these lookups use the decoded mobile number. The empty second argument asks
            // for ID data without naming an account.
            MemIdModelView = await UIServices.GetIdInf(MobileNo, "");

            PartyAllView = await UIServices.GetPartyInf(MobileNo);

            MemList = await UIServices.GetMemIdData(MobileNo, string.Empty);

            // Takes the first ID record, or null when the list is empty.
            MemIdModel = MemIdModelView.FirstOrDefault();
            // Runs before the null check below and uses PartyAllView.PartyMastId, so the party
            // lookup must have returned a record.
            var IdStatus = await UIServices.GetIdStatus(PartyAllView.PartyMastId);
            // The branches are checked in this order: a missing card alerts and returns home, and
            // a StockAge of 2 turns Public users back with the status remark. Only the final
            // branch prepares the prefix and applies the EndUser and Public rules.
            if (MemIdModel == null)
            {
                await DialogService.Alert("Id Card Not Found", "", new AlertOptions() { OkButtonText = "OK" });
                NavigationManager.NavigateTo("/", forceLoad: false, replace: false);
            }
            else
            if (MemIdModel == null && partyMastModel.partyMast.RegType == CV.RegistrationType.Public.ToString())
            {
                await DialogService.Alert("Membership ID Card Not found", "Message");
                NavigationManager.NavigateTo("/", forceLoad: false, replace: false);
            }
            else if (IdStatus.StockAge == 2)
            {
                // With StockAge 2 and any type other than Public, the page stays open. The prefix
                // and the EndUser and Public steps below are skipped.
                if (RegType == CV.RegistrationType.Public.ToString())
                {
                    await DialogService.Alert(IdStatus.Remark, "Reject", new AlertOptions() { OkButtonText = "OK" });
                    NavigationManager.NavigateTo("/", forceLoad: false, replace: false);
                }
            }
            else
            {
                // PfixType 2 turns Pfix into the start year, a hyphen and the end year. Both
                // AmcStartDt and AmcEndDt must have values, because .Value on an empty nullable
                // throws InvalidOperationException.
                if (MemList.PfixType == 2)
                {
                    MemList.Pfix = MemList.AmcStartDt.Value.Year + "-" + MemList.AmcEndDt.Value.Year;
                }
                else
                {
                    MemList.Pfix = MemList.Pfix;
                }

                // EndUser access needs a payment id that is not empty after decoding. Without one,
                // the user is alerted and sent to the base address.
                if (partyMastModel.partyMast.RegType == CV.RegistrationType.EndUser.ToString())
                {
                    if (string.IsNullOrEmpty(PaymentId))
                    {
                        await DialogService.Alert("Invalid", "", new AlertOptions() { OkButtonText = "OK" });
                        NavigationManager.NavigateTo("", forceLoad: false, replace: false);
                    }
                }
                else if (partyMastModel.partyMast.RegType == CV.RegistrationType.Public.ToString())
                {
                    // Public users look the record up again for the given AcMastId. The results
                    // replace the MemList, MemIdModelView and MemIdModel values loaded above.
                    MemList = await UIServices.GetMemIdData(MobileNo, AcMastId);
                    MemIdModelView = await UIServices.GetIdInf(MobileNo, MemList.AcMastId);
                    MemIdModel = MemIdModelView.FirstOrDefault();

                    // The rule is reversed from the general branch: PfixType 1 keeps the stored
                    // prefix and sets Disable, and every other type becomes a year range.
                    if (MemList.PfixType == 1)
                    {
                        MemList.Pfix = MemList.Pfix;
                        Disable = true;
                    }
                    else
                    {
                        MemList.Pfix = MemList.AmcStartDt.Value.Year + "-" + MemList.AmcEndDt.Value.Year;
                    }

                    // If this account has no ID record, the user goes back to the card generation
                    // page and is asked to enter registered details.
                    if (MemIdModel == null)
                    {
                        await DialogService.Alert("Enter Registered Mobile number/Aadhar number", "Not found", new AlertOptions() { OkButtonText = "OK" });
                        UriHelper.NavigateTo("gencard", forceLoad: false, replace: false);
                    }
                }
            }
        }

        /// <summary>
        /// Set true only on the Public path of Load when PfixType is 1.
        /// </summary>
        private bool Disable;
        private bool changeOnOver;
        private Variant variant = Variant.Text;

        private string Plan = string.Empty;

        private void HomeClick()
        {
            // Opens member registration with -1 as its route value.
            NavigationManager.NavigateTo("/MemberReg/-1", forceLoad: false, replace: false);
        }

        private void PrintBtnClick()
        {
            NavigationManager.NavigateTo("/", forceLoad: false, replace: false);
        }

        /// <summary>
        /// Calls the browser's window.print through JS interop, so the whole current page goes to
        /// the print dialog.
        /// </summary>
        protected async Task PrintBtn()
        {
            await JSRuntime.InvokeVoidAsync("window.print");
        }

        /// <summary>
        /// Returns the AcMast photo as base64, or null when no photo bytes are set. AcMast starts
        /// as an empty object, so nothing is returned until its photo is filled.
        /// </summary>
        public string GetBase64Image()
        {
            return (AcMast.photo != null) ? Convert.ToBase64String(AcMast.photo) : null;
        }

        #region Member Methods

        /// <summary>
        /// Grid data callback, also called directly by btnSearchClick. It needs an occupation to be
        /// chosen, passes the grid arguments and the occupation to GetMemListGridByOcc, and stores
        /// the rows and total count that the grid shows. An invalid result opens the error popup
        /// with its errors. A thrown exception becomes an error notification instead of escaping to
        /// the grid.
        /// </summary>
        protected async Task MemListGridLoadData(LoadDataArgs args)
        {
            try
            {
                // A non-empty SearchFilter overrides any filter the grid itself produced.
                if (!string.IsNullOrEmpty(SearchFilter))
                {
                    args.Filter = SearchFilter;
                }
                var OccupationId = AcMast.OccupationId;
                // With no occupation chosen, the method alerts and returns before any service
                // call, and the grid keeps the rows it already had.
                if (AcMast.OccupationId == null)
                {
                    await DialogService.Alert("Select Occupation Name", "", new AlertOptions() { OkButtonText = "OK" });
                    return;
                }
                DataResult result = await UIServices.GetMemListGridByOcc(args, OccupationId);

                if (result.IsValid)
                {
                    ListEnable = true;
                    MemberListGrid = result.Value;
                    // Count is the server's total, which the grid uses for paging, not the number
                    // of rows on this page.
                    MemListCount = result.Count;
                }
                else
                {
                    await DialogService.OpenAsync<Membership.Shared.Form.ErrorPopup>("Sorry... There Is Error while Loading Data",
                       new Dictionary<string, object> { { "Errors", result.ErrorModel } }, new DialogOptions());
                }
            }
            catch (Exception e)
            {
                NotificationService.Notify(new NotificationMessage { Severity = NotificationSeverity.Error, Summary = "Error", Detail = e.Message ?? "" });
            }
        }

        #endregion Member Methods

        protected async Task btnSearchClick()
        {
            // Set before the load, so the grid area is switched on even when the load stops for a
            // missing occupation.
            ListEnable = true;
            // Empty LoadDataArgs carry no paging, sorting or filter values, so the service decides
            // what the first page is.
            await MemListGridLoadData(new LoadDataArgs());
        }

        /// <summary>
        /// Only records the chosen occupation. Nothing is fetched until Search is pressed.
        /// </summary>
        protected async Task OnOccValueChanged(string OccupationId)
        {
            AcMast.OccupationId = OccupationId;
        }

        /// <summary>
        /// Plan comes from DesignationId, which the renewal tab's plan dropdown keeps bound. Each
        /// path segment is escaped so values containing slashes or spaces stay one segment.
        /// Uri.EscapeDataString throws on null, so AcMastId, MobileNo, AadharIdNo and the chosen
        /// plan must all be set. A missing AreaId is turned into an empty segment.
        /// </summary>
        protected async Task btnRenewalClick()
        {
            Plan = partyMastModel.partyMast.DesignationId;
            RegType = CV.RegistrationType.RegRenewal.ToString();
            var AreaId = !string.IsNullOrEmpty(PartyAllView.AreaId) ? PartyAllView.AreaId : string.Empty;
            NavigationManager.NavigateTo($"/EndUserRenew/{Uri.EscapeDataString(MemList.AcMastId)}/{Uri.EscapeDataString(PartyAllView.MobileNo)}/{Uri.EscapeDataString(PartyAllView.AadharIdNo)}/{Uri.EscapeDataString(RegType)}/{Uri.EscapeDataString(Plan)}/{Uri.EscapeDataString(AreaId)}", forceLoad: false, replace: false);
        }

        /// <summary>
        /// Same link as btnRenewalClick but with RegPlanChange as the type. The path has no leading
        /// slash, so NavigationManager resolves it against the app's base address.
        /// </summary>
        protected async Task btnChangePlanClick()
        {
            Plan = partyMastModel.partyMast.DesignationId;
            RegType = CV.RegistrationType.RegPlanChange.ToString();
            var AreaId = !string.IsNullOrEmpty(PartyAllView.AreaId) ? PartyAllView.AreaId : string.Empty;
            NavigationManager.NavigateTo($"EndUserRenew/{Uri.EscapeDataString(MemList.AcMastId)}/{Uri.EscapeDataString(PartyAllView.MobileNo)}/{Uri.EscapeDataString(PartyAllView.AadharIdNo)}/{Uri.EscapeDataString(RegType)}/{Uri.EscapeDataString(Plan)}/{Uri.EscapeDataString(AreaId)}", forceLoad: false, replace: false);
        }

        /// <summary>
        /// Reloads the plan list, then takes the name of the plan whose id matches the choice.
        /// SingleOrDefault throws if two plans share the id, and a missing match leaves null before
        /// .ITName. It then fetches that plan's setting for the current Sdid, passing 0 where the
        /// list fetch passes 1.
        /// </summary>
        private async Task OnPlanChange(object ITMastId)
        {
            var PlanId = ITMastId.ToString();
            MembershipPlan = await UIServices.GetMemTypes();
            ItMastName = MembershipPlan.SingleOrDefault(i => i.ITMastId == PlanId).ITName;
            MemShipAcNoSetting = await UIServices.GetMemShipAcNoSetting(PlanId, Sdid, 0);
        }

        #region Layout

        /// <summary>
        /// Added as raw markup at the top of every render. It styles labels white, sets the card
        /// text classes, and sets the background images used by the card classes.
        /// </summary>
        private const string PageStyles =
            "<style>\n" +
            "    label { color: white; }\n" +
            "    .card-text { font-size: 14px; font-weight: 600; text-transform: capitalize; }\n" +
            "    .card-p { font-size: 15px; padding: 2px; font-weight: 600; color: #091783; }\n" +
            "    .head-text { color: #980203; font-size: 14px; font-weight: 600 }\n" +
            "    .id-background { background-image: url(\"/images/cardback.png\"); background-repeat: no-repeat; }\n" +
            "    .shadowed-text { color: rgba(240, 240, 240, 0.6); }\n" +
            "    .BelvirenId-background { background-image: url(\"/images/belviren-logo.png\"); background-repeat: no-repeat; }\n" +
            "    .responsive-card { width: auto; }\n" +
            "</style>";

        /// <summary>
        /// Class shared by every label and value line in the card detail columns.
        /// </summary>
        private const string CardTextClass = "text-left card-p";
        private const string CardTitleStyle = "font-size: 15px;background-color: rgba(6, 36, 151, 0); border: 0px none #1120b2; color: #2c3aa9; text-align: center;text-transform:uppercase;";
        private const string PlainCardStyle = "min-width: 500px; max-width: 500px;padding:10px; background-color:navajowhite";
        private const string BannerStyle = "color: #a10607; font-weight: 600; font-size: 16px;";
        private const string SubBannerStyle = "color: #a10607; font-weight: 600; font-size: 15px;";
        private const string ContactStyle = "color: #a10607; font-weight: 400; font-size: 14px; opacity:1px;";
        private const string InfoStyle = "font-size: 14px;font-weight: 600;";
        private const string LogoStyle = "width: 80px; height: auto;";
        /// <summary>
        /// Sub-banner line shared by the association and demo cards.
        /// </summary>
        private const string RegistrationInfo = "Reg On : 31-07-2020 Reg No. DRDK/SOR/39/2020-2021";

        /// <summary>
        /// Has three outcomes. Before Load finishes it shows the loading panel. For one literal
        /// RegType value it shows the tab layout. For every other value it shows a single printable
        /// card with the second address line.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, PageStyles);
            if (IsReadyToLoad)
            {
                // RegType is compared exactly as received, because Load never decodes it.
                if (RegType == "UHVibGlj")
                {
                    builder.OpenComponent<RadzenLayout>(1);
                    builder.AddAttribute(2, "Style", "overflow:auto;");
                    builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderTabs);
                    builder.CloseComponent();
                    return;
                }
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "id", "printableDiv");
                builder.OpenComponent<RadzenColumn>(6);
                // The standalone card passes true for showSecondAddress, so Add2 is shown. The
                // Member ID tab passes false.
                builder.AddAttribute(7, "ChildContent", (RenderFragment)(column => RenderIdCards(column, 0, true)));
                builder.CloseComponent();
                builder.CloseElement();
                return;
            }
            builder.OpenComponent<Membership.Shared.LoadingPanel.Loading>(8);
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds four tabs. Occupation Search is forced visible and Renewal is hidden, so only
        /// three tabs are shown. Each tab's content is built by its own render method.
        /// </summary>
        private void RenderTabs(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenTabs>(0);
            builder.AddAttribute(1, "Tabs", (RenderFragment)(tabs =>
            {
                tabs.OpenComponent<RadzenTabsItem>(2);
                tabs.AddAttribute(3, "Text", "Member ID");
                tabs.AddAttribute(4, "ChildContent", (RenderFragment)RenderMemberIdTab);
                tabs.CloseComponent();

                tabs.OpenComponent<RadzenTabsItem>(5);
                tabs.AddAttribute(6, "Text", "Occupation Search");
                tabs.AddAttribute(7, "Visible", true);
                tabs.AddAttribute(8, "ChildContent", (RenderFragment)RenderOccupationTab);
                tabs.CloseComponent();

                tabs.OpenComponent<RadzenTabsItem>(9);
                tabs.AddAttribute(10, "Text", "Plan View");
                tabs.AddAttribute(11, "ChildContent", (RenderFragment)RenderPlanTab);
                tabs.CloseComponent();

                tabs.OpenComponent<RadzenTabsItem>(12);
                tabs.AddAttribute(13, "Text", "Renewal");
                // Hidden, so btnRenewalClick and OnPlanChange can only be reached if this flag is
                // changed.
                tabs.AddAttribute(14, "Visible", false);
                tabs.AddAttribute(15, "ChildContent", (RenderFragment)RenderRenewalTab);
                tabs.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The Print button appears only for Sdid "1". The card drawn under it leaves out the
        /// second address line.
        /// </summary>
        private void RenderMemberIdTab(RenderTreeBuilder builder)
        {
            AddResponsiveColumn(builder, 0, 12, 6, 12, column =>
            {
                if (Sdid == "1")
                {
                    column.OpenComponent<RadzenRow>(0);
                    column.AddAttribute(1, "class", "tab-row");
                    column.AddAttribute(2, "ChildContent", (RenderFragment)(row =>
                    {
                        row.OpenComponent<RadzenColumn>(3);
                        row.AddAttribute(4, "Size", 6);
                        row.AddAttribute(5, "style", "text-align: start;");
                        row.AddAttribute(6, "ChildContent", (RenderFragment)(printColumn =>
                        {
                            printColumn.OpenComponent<RadzenButton>(7);
                            printColumn.AddAttribute(8, "Text", "Print");
                            printColumn.AddAttribute(9, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, PrintBtn));
                            printColumn.AddAttribute(10, "Variant", Variant.Outlined);
                            printColumn.AddAttribute(11, "class", "print-button");
                            printColumn.AddAttribute(12, "Style", "justify-content:start;");
                            printColumn.CloseComponent();
                        }));
                        row.CloseComponent();
                    }));
                    column.CloseComponent();
                }
                // Sequence 13 sits beside the optional row at 0. RenderIdCards opens its own
                // region, so the card's frames are numbered separately.
                RenderIdCards(column, 13, false);
            });
        }

        /// <summary>
        /// Sdid chooses at most one of the three layouts. Any other value, including null, draws
        /// nothing inside the region.
        /// </summary>
        private void RenderIdCards(RenderTreeBuilder builder, int sequence, bool showSecondAddress)
        {
            builder.OpenRegion(sequence);
            if (Sdid == "1")
            {
                RenderFederationCard(builder, 0);
            }
            if (Sdid == "2")
            {
                RenderAssociationCard(builder, 1, showSecondAddress);
            }
            if (Sdid == "Z")
            {
                RenderDemoCard(builder, 2, showSecondAddress);
            }
            builder.CloseRegion();
        }

        /// <summary>
        /// Ignores showSecondAddress and always prints Add2, as a sixth value line under the single
        /// Address label.
        /// </summary>
        private void RenderFederationCard(RenderTreeBuilder builder, int sequence)
        {
            AddPrintableCard(builder, sequence, "id-background", "min-width: 500px; max-width: 500px;padding:10px;", card =>
            {
                AddCenteredRow(card, 0, row => AddText(row, 0, null, "Sample Federation of Associations (R.)", BannerStyle));
                AddCenteredRow(card, 1, row =>
                {
                    AddImage(row, 0, "images/Obrivia-Samaja.png", LogoStyle);
                    row.OpenElement(1, "div");
                    row.AddAttribute(2, "class", "d-flex flex-column align-items-center justify-content-center");
                    AddText(row, 3, " text-center", "ರಿಜಿಸ್ಟರ್ ನಂಬರ್ DRB4/SOR/31/2020-2022", InfoStyle);
                    AddText(row, 4, "rz-p-1 text-center", "ಸ್ಥಾಪನೆ : 22-6-2021", InfoStyle);
                    AddText(row, 5, "rz-p-1 text-center", "office@federation.example", InfoStyle);
                    row.CloseElement();
                    AddImage(row, 6, "images/obrivia-logo.png", LogoStyle);
                });
                AddText(card, 2, "pt-0", "Membership Card", CardTitleStyle);
                AddDetails(card, 3,
                    labels =>
                    {
                        AddText(labels, 0, CardTextClass, "Name", "text-transform: capitalize;");
                        AddText(labels, 1, CardTextClass, "Member No.");
                        AddText(labels, 2, CardTextClass, "Registration Date");
                        // The label and its value share the same PfixType 2 condition, so the
                        // label and value columns stay lined up row for row.
                        AddText(labels, 3, CardTextClass, "Valid Upto", visible: MemList.PfixType == 2);
                        AddText(labels, 4, CardTextClass, "Address");
                    },
                    values =>
                    {
                        AddText(values, 0, CardTextClass, PartyAllView.Name);
                        AddText(values, 1, CardTextClass, MemList.TradeCode);
                        AddText(values, 2, CardTextClass, FormatDate(MemList.AmcStartDt));
                        AddText(values, 3, CardTextClass, FormatDate(MemList.AmcEndDt), visible: MemList.PfixType == 2);
                        AddText(values, 4, CardTextClass, PartyAllView.Add1);
                        AddText(values, 5, CardTextClass, PartyAllView.Add2);
                    });
            });
        }

        /// <summary>
        /// Takes the name from MemList, unlike the federation card, which uses PartyAllView. Add2
        /// is printed only when showSecondAddress is true.
        /// </summary>
        private void RenderAssociationCard(RenderTreeBuilder builder, int sequence, bool showSecondAddress)
        {
            AddPrintableCard(builder, sequence, null, PlainCardStyle, card =>
            {
                AddCenteredRow(card, 0, row =>
                {
                    AddColumn(row, 0, 3, column => AddImage(column, 0, "images/belviren-logo.png"));
                    AddColumn(row, 1, 9, column =>
                    {
                        AddText(column, 0, "text-center", "Belviren Raldaro (R) Mangaluru", BannerStyle);
                        AddText(column, 1, "rz-p-1 text-center", RegistrationInfo, SubBannerStyle);
                        AddText(column, 2, "rz-p-1 text-center shadowed-text", "office@association.example", ContactStyle);
                    });
                });
                AddText(card, 1, "pt-0 border-bottom", "Membership Card", CardTitleStyle);
                AddDetails(card, 2,
                    labels =>
                    {
                        AddText(labels, 0, CardTextClass, "Name", "text-transform: capitalize;");
                        AddText(labels, 1, CardTextClass, "Member No.");
                        AddText(labels, 2, CardTextClass, "Mobile No.");
                        AddText(labels, 3, CardTextClass, "Address");
                    },
                    values =>
                    {
                        AddText(values, 0, CardTextClass, MemList.Name);
                        AddText(values, 1, CardTextClass, MemList.TradeCode);
                        AddText(values, 2, CardTextClass, PartyAllView.MobileNo);
                        AddText(values, 3, CardTextClass, PartyAllView.Add1);
                        if (showSecondAddress)
                        {
                            AddText(values, 4, CardTextClass, PartyAllView.Add2);
                        }
                    });
            });
        }

        /// <summary>
        /// Puts the logo on the right instead of the left. The registration and end date rows are
        /// always shown, whatever PfixType is.
        /// </summary>
        private void RenderDemoCard(RenderTreeBuilder builder, int sequence, bool showSecondAddress)
        {
            AddPrintableCard(builder, sequence, null, PlainCardStyle, card =>
            {
                AddCenteredRow(card, 0, row =>
                {
                    AddColumn(row, 0, 9, column =>
                    {
                        AddText(column, 0, "text-center", "Automation Community Mangaluru", BannerStyle);
                        AddText(column, 1, "rz-p-1 text-center", RegistrationInfo, SubBannerStyle);
                        AddText(column, 2, "rz-p-1 text-center shadowed-text", "support@vendor.example", ContactStyle);
                    });
                    AddColumn(row, 1, 3, column => AddImage(column, 0, "images/Demo.png"));
                });
                AddText(card, 1, "pt-0 border-bottom", "Membership Card", CardTitleStyle);
                AddDetails(card, 2,
                    labels =>
                    {
                        AddText(labels, 0, CardTextClass, "Name", "text-transform: capitalize;");
                        AddText(labels, 1, CardTextClass, "Member No.");
                        AddText(labels, 2, CardTextClass, "Registration Date");
                        AddText(labels, 3, CardTextClass, "Reg End Date");
                        AddText(labels, 4, CardTextClass, "Mobile No.");
                        AddText(labels, 5, CardTextClass, "Address");
                    },
                    values =>
                    {
                        AddText(values, 0, CardTextClass, MemList.Name);
                        AddText(values, 1, CardTextClass, MemList.TradeCode);
                        AddText(values, 2, CardTextClass, FormatDate(MemList.AmcStartDt));
                        AddText(values, 3, CardTextClass, FormatDate(MemList.AmcEndDt));
                        AddText(values, 4, CardTextClass, PartyAllView.MobileNo);
                        AddText(values, 5, CardTextClass, PartyAllView.Add1);
                        if (showSecondAddress)
                        {
                            AddText(values, 6, CardTextClass, PartyAllView.Add2);
                        }
                    });
            });
        }

        /// <summary>
        /// The top row holds the occupation dropdown and the Search button. Below it, the member
        /// grid is drawn only after a search has enabled it, and only for Sdid "2" or "Z". For Sdid
        /// "1" the grid never appears.
        /// </summary>
        private void RenderOccupationTab(RenderTreeBuilder builder)
        {
            AddResponsiveColumn(builder, 0, 12, 12, 12, column =>
            {
                column.OpenComponent<RadzenRow>(0);
                column.AddAttribute(1, "ChildContent", (RenderFragment)(row =>
                {
                    row.OpenComponent<RadzenDropDown<string>>(2);
                    row.AddAttribute(3, "Data", GetOccupationList);
                    // The dropdown has no two-way binding. Value comes from AcMast.OccupationId,
                    // and changes are written back to it through OnOccValueChanged.
                    row.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<string>(this, OnOccValueChanged));
                    row.AddAttribute(5, "Value", AcMast.OccupationId);
                    row.AddAttribute(6, "TextProperty", "Name");
                    row.AddAttribute(7, "ValueProperty", "AllMastId");
                    row.AddAttribute(8, "AllowClear", true);
                    row.AddAttribute(9, "AllowFiltering", true);
                    row.AddAttribute(10, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                    row.AddAttribute(11, "Placeholder", "Select Occupation");
                    row.AddAttribute(12, "Style", "width:200px");
                    row.CloseComponent();

                    row.OpenComponent<RadzenButton>(13);
                    row.AddAttribute(14, "Text", "Search");
                    row.AddAttribute(15, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnSearchClick));
                    row.CloseComponent();
                }));
                column.CloseComponent();
            });

            AddResponsiveColumn(builder, 1, 12, 6, 12, column =>
            {
                if (ListEnable)
                {
                    if (Sdid == "2" || Sdid == "Z")
                    {
                        column.OpenComponent<RadzenCard>(0);
                        column.AddAttribute(1, "Style", "width:700px;");
                        column.AddAttribute(2, "ChildContent", (RenderFragment)(card =>
                        {
                            card.OpenComponent<RadzenDataGrid<MemListGrid>>(3);
                            card.AddAttribute(4, "ShowPagingSummary", true);
                            card.AddAttribute(5, "Data", MemberListGrid);
                            // The grid calls MemListGridLoadData whenever it pages, sorts or
                            // filters. Rows come from MemberListGrid and the total from
                            // MemListCount.
                            card.AddAttribute(6, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, MemListGridLoadData));
                            card.AddAttribute(7, "Count", MemListCount);
                            card.AddAttribute(8, "AllowFiltering", true);
                            card.AddAttribute(9, "FilterMode", FilterMode.SimpleWithMenu);
                            card.AddAttribute(10, "AllowSorting", true);
                            card.AddAttribute(11, "AllowPaging", true);
                            card.AddAttribute(12, "PageNumbersCount", 5);
                            card.AddAttribute(13, "PageSize", 10);
                            card.AddAttribute(14, "Columns", (RenderFragment)(columns =>
                            {
                                AddGridColumn(columns, 15, "Name", "Members");
                                AddGridColumn(columns, 16, "MobileNo", "Mobile Number");
                                AddGridColumn(columns, 17, "OccupationName", "Occupation");
                            }));
                            card.AddComponentReferenceCapture(18, value => radzenDataGrid = (RadzenDataGrid<MemListGrid>)value);
                            card.CloseComponent();
                        }));
                        column.CloseComponent();
                    }
                }
            }, "padding-top:5px");
        }

        /// <summary>
        /// Draws one card per entry in MemShipAcNoSettingList, showing the plan name, amount,
        /// registration fee and the Remark text as the time period.
        /// </summary>
        private void RenderPlanTab(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenRow>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(row =>
            {
                foreach (var plan in MemShipAcNoSettingList)
                {
                    AddResponsiveColumn(row, 2, 12, 6, 12, column =>
                    {
                        column.OpenComponent<RadzenCard>(0);
                        column.AddAttribute(1, "Style", "max-width: 100%;background-color:azure; overflow:auto");
                        column.AddAttribute(2, "ChildContent", (RenderFragment)(card =>
                        {
                            card.OpenComponent<RadzenStack>(3);
                            card.AddAttribute(4, "ChildContent", (RenderFragment)(stack =>
                            {
                                AddPlanCaption(stack, 5, "rz-display-flex  rz-my-0", "Membership Plan:");
                                AddPlanValue(stack, 6, plan.ItmastName, true);
                                AddPlanCaption(stack, 7, "rz-display-flex rz-mt-1 rz-mb-0", "Plan Amount:");
                                AddPlanValue(stack, 8, plan.Amount);
                                AddPlanCaption(stack, 9, "rz-display-flex rz-mt-1 rz-mb-0", "Registration Fee:");
                                AddPlanValue(stack, 10, plan.RegAmount);
                                AddPlanCaption(stack, 11, "rz-display-flex rz-mt-1 rz-mb-0", "Time Period:");
                                AddPlanValue(stack, 12, plan.Remark);
                            }));
                            card.CloseComponent();
                        }));
                        column.CloseComponent();
                    });
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The form is bound to partyMastModel and submits through btnRenewalClick. The plan
        /// dropdown binds DesignationId two ways and also calls OnPlanChange. The payment mode
        /// label and dropdown are shown only when RegType is exactly "Staff".
        /// </summary>
        private void RenderRenewalTab(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenRow>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(row =>
            {
                AddColumn(row, 2, 12, column =>
                {
                    column.OpenComponent<RadzenTemplateForm<PartyMastModel>>(0);
                    column.AddAttribute(1, "Submit", EventCallback.Factory.Create<PartyMastModel>(this, btnRenewalClick));
                    column.AddAttribute(2, "Data", partyMastModel);
                    column.AddAttribute(3, "Visible", partyMastModel != null);
                    // The EditContext is received but not used. The fields bind directly to
                    // partyMastModel.partyMast.
                    column.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                    {
                        form.OpenComponent<RadzenRow>(5);
                        form.AddAttribute(6, "class", "mt-2");
                        form.AddAttribute(7, "ChildContent", (RenderFragment)(planRow =>
                        {
                            AddResponsiveColumn(planRow, 8, 12, 12, 12, planColumn =>
                            {
                                planColumn.OpenComponent<RadzenDropDown<string>>(0);
                                planColumn.AddAttribute(1, "Data", MembershipPlan);
                                planColumn.AddAttribute(2, "TextProperty", "ITName");
                                planColumn.AddAttribute(3, "ValueProperty", "ITMastId");
                                planColumn.AddAttribute(4, "Placeholder", "Select Membership Plan");
                                planColumn.AddAttribute(5, "Change", EventCallback.Factory.Create<object>(this, OnPlanChange));
                                planColumn.AddAttribute(6, "Style", "width:70%");
                                planColumn.AddAttribute(7, "Value", partyMastModel.partyMast.DesignationId);
                                planColumn.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<string>(this, value => partyMastModel.partyMast.DesignationId = value));
                                // ValueExpression names the bound property for the form's field
                                // identity, alongside Value and ValueChanged.
                                planColumn.AddAttribute(9, "ValueExpression", (Expression<Func<string>>)(() => partyMastModel.partyMast.DesignationId));
                                planColumn.CloseComponent();

                                planColumn.OpenComponent<RadzenButton>(10);
                                planColumn.AddAttribute(11, "ButtonType", ButtonType.Submit);
                                planColumn.AddAttribute(12, "Text", "Renewal");
                                planColumn.AddAttribute(13, "class", "justify-content-end");
                                planColumn.CloseComponent();
                            });
                        }));
                        form.CloseComponent();

                        form.OpenComponent<RadzenRow>(9);
                        form.AddAttribute(10, "class", "mt-2");
                        form.AddAttribute(11, "ChildContent", (RenderFragment)(paymentRow =>
                        {
                            AddResponsiveColumn(paymentRow, 12, 12, 3, 12, labelColumn =>
                            {
                                labelColumn.OpenComponent<RadzenLabel>(0);
                                labelColumn.AddAttribute(1, "Component", "TextBox1");
                                labelColumn.AddAttribute(2, "style", "width: 60%");
                                labelColumn.AddAttribute(3, "Text", "Payment Mode :");
                                labelColumn.AddAttribute(4, "Visible", RegType == "Staff");
                                labelColumn.CloseComponent();
                            });
                            AddResponsiveColumn(paymentRow, 13, 12, 9, 12, modeColumn =>
                            {
                                modeColumn.OpenComponent<RadzenDropDown<string>>(0);
                                modeColumn.AddAttribute(1, "class", "w-70");
                                modeColumn.AddAttribute(2, "Data", PaymentMode);
                                modeColumn.AddAttribute(3, "ValueProperty", "StrCode");
                                modeColumn.AddAttribute(4, "TextProperty", "PLCodeName");
                                modeColumn.AddAttribute(5, "Visible", RegType == "Staff");
                                modeColumn.AddAttribute(6, "Value", partyMastModel.partyMast.KindId);
                                // Payment mode is stored as the selected StrCode in
                                // partyMast.KindId.
                                modeColumn.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<string>(this, value => partyMastModel.partyMast.KindId = value));
                                modeColumn.AddAttribute(8, "ValueExpression", (Expression<Func<string>>)(() => partyMastModel.partyMast.KindId));
                                modeColumn.CloseComponent();
                            });
                        }));
                        form.CloseComponent();
                    }));
                    column.CloseComponent();
                });
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Formats as day-month-year with leading zeros and a four-digit year. A null date gives
        /// null, so the text line is left empty.
        /// </summary>
        private static string FormatDate(DateTime? date)
        {
            return date?.ToString("dd-MM-yyyy");
        }

        /// <summary>
        /// The region lets the fixed sequence numbers 0 to 5 inside be reused by every caller. The
        /// class attribute is added only when a class is given.
        /// </summary>
        private static void AddPrintableCard(RenderTreeBuilder builder, int sequence, string cssClass, string style, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "printableDiv");
            builder.OpenComponent<RadzenCard>(2);
            if (cssClass != null)
            {
                builder.AddAttribute(3, "Class", cssClass);
            }
            builder.AddAttribute(4, "Style", style);
            builder.AddAttribute(5, "ChildContent", content);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Wraps the content in a RadzenRow centred on both axes.
        /// </summary>
        private static void AddCenteredRow(RenderTreeBuilder builder, int sequence, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<RadzenRow>(0);
            builder.AddAttribute(1, "AlignItems", AlignItems.Center);
            builder.AddAttribute(2, "JustifyContent", JustifyContent.Center);
            builder.AddAttribute(3, "ChildContent", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Only a null style is skipped. An empty string, as AddDetails passes for the labels
        /// column, is still added as an attribute.
        /// </summary>
        private static void AddColumn(RenderTreeBuilder builder, int sequence, int size, RenderFragment content, string style = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<RadzenColumn>(0);
            builder.AddAttribute(1, "Size", size);
            if (style != null)
            {
                builder.AddAttribute(2, "Style", style);
            }
            builder.AddAttribute(3, "ChildContent", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Sets the default, MD and SM widths on Radzen's 12-unit grid. The optional style is added
        /// only when it is not null.
        /// </summary>
        private static void AddResponsiveColumn(RenderTreeBuilder builder, int sequence, int size, int sizeMd, int sizeSm, RenderFragment content, string style = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<RadzenColumn>(0);
            builder.AddAttribute(1, "Size", size);
            builder.AddAttribute(2, "SizeMD", sizeMd);
            builder.AddAttribute(3, "SizeSM", sizeSm);
            if (style != null)
            {
                builder.AddAttribute(4, "Style", style);
            }
            builder.AddAttribute(5, "ChildContent", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// A null class, style or visible argument leaves that attribute off, so RadzenText keeps
        /// its default. Passing visible false hides the line while keeping its place in the
        /// sequence.
        /// </summary>
        private static void AddText(RenderTreeBuilder builder, int sequence, string cssClass, string text, string style = null, bool? visible = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<RadzenText>(0);
            if (cssClass != null)
            {
                builder.AddAttribute(1, "class", cssClass);
            }
            builder.AddAttribute(2, "Text", text);
            if (style != null)
            {
                builder.AddAttribute(3, "Style", style);
            }
            if (visible.HasValue)
            {
                builder.AddAttribute(4, "Visible", visible.Value);
            }
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private static void AddImage(RenderTreeBuilder builder, int sequence, string path, string style = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<RadzenImage>(0);
            builder.AddAttribute(1, "Path", path);
            if (style != null)
            {
                builder.AddAttribute(2, "Style", style);
            }
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Lays out an 8-unit block split 5 to 7 into labels and values, with a 4-unit photo column
        /// beside it. Labels and values line up by order only, so the two lists must change
        /// together.
        /// </summary>
        private void AddDetails(RenderTreeBuilder builder, int sequence, RenderFragment labels, RenderFragment values)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<RadzenRow>(0);
            builder.AddAttribute(1, "Gap", "0");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(row =>
            {
                AddColumn(row, 3, 8, column =>
                {
                    column.OpenComponent<RadzenRow>(0);
                    column.AddAttribute(1, "ChildContent", (RenderFragment)(innerRow =>
                    {
                        AddColumn(innerRow, 2, 5, labels, "");
                        AddColumn(innerRow, 3, 7, values);
                    }));
                    column.CloseComponent();
                });
                AddPhotoColumn(row, 4);
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Binds ProfilePhoto to MemIdModel.photo, which throws if MemIdModel is null. Edits are
        /// written back only to this in-memory model. They are possible only when IsReadOnly is
        /// false, and OnInitializedAsync sets it true.
        /// </summary>
        private void AddPhotoColumn(RenderTreeBuilder builder, int sequence)
        {
            AddColumn(builder, sequence, 4, column =>
            {
                column.OpenComponent<Membership.Client.Shared.Components.ProfilePhoto>(0);
                column.AddAttribute(1, "ReadOnly", IsReadOnly);
                column.AddAttribute(2, "Value", MemIdModel.photo);
                column.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<byte[]>(this, value => MemIdModel.photo = value));
                column.CloseComponent();
            });
        }

        /// <summary>
        /// The property name is a string and must match a MemListGrid property exactly, or the
        /// column cannot bind.
        /// </summary>
        private static void AddGridColumn(RenderTreeBuilder builder, int sequence, string property, string title)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<RadzenDataGridColumn<MemListGrid>>(0);
            builder.AddAttribute(1, "Property", property);
            builder.AddAttribute(2, "Title", title);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders the caption as overline text inside the plan card.
        /// </summary>
        private static void AddPlanCaption(RenderTreeBuilder builder, int sequence, string cssClass, string caption)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<RadzenText>(0);
            builder.AddAttribute(1, "TextStyle", TextStyle.Overline);
            builder.AddAttribute(2, "class", cssClass);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(4, caption)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders the value in bold Body1 text. The typed flag, used only for the plan name, also
        /// sets a TValue attribute of "string".
        /// </summary>
        private static void AddPlanValue(RenderTreeBuilder builder, int sequence, object value, bool typed = false)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<RadzenText>(0);
            builder.AddAttribute(1, "TextStyle", TextStyle.Body1);
            if (typed)
            {
                builder.AddAttribute(2, "TValue", "string");
            }
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenElement(4, "b");
                text.AddContent(5, value);
                text.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        #endregion Layout
    }
}
