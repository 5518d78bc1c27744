/*
 * Runs a Blazor page for renewing a membership or changing it to another plan, and builds the page
 * as a Radzen render tree in code. OnInitializedAsync decides whether the payment-mode dropdown is
 * locked and reads Sdid and Remarks, then Load creates empty party, account, bill and order models
 * and fetches the plan and payment-mode lists. Choosing a plan runs OnPlanChange, which loads that
 * plan's fee settings into the shared Amount and summary fields. Pressing Register runs OnSubmit,
 * which validates the request and passes it to OnlinePayment or OfflinePayment; the online path
 * resumes in GetSuccessStatus or GetFailedStatus when script calls back. Both paths reach
 * PostBillMast, which posts the bill with its coverage dates and, on the stand-alone flow, ends in
 * GenerateIdCard. The models, ItMastId and MemShipAcNoSetting are instance state that each step
 * overwrites, so the order of these calls matters.
 */
using Base.Shared;
using Base.ViewModel;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;
using System.Text;
using System.Linq;
using System.Linq.Expressions;
using Membership.ViewModel.Models;
using Membership.Client.Services;
using Membership.Shared.Form;
using Membership.Shared.Components;


namespace Membership.Client.Pages.Registration
{
    /// <summary>
    /// The page renders inside MainLayout and builds its markup in BuildRenderTree rather than from
    /// a .razor template.
    /// </summary>
    [Microsoft.AspNetCore.Components.LayoutAttribute(typeof(Membership.Client.Shared.MainLayout.MainLayout))]
    public class PlanChange : BaseComponent
    {
        /// <summary>
        /// RegPath and RegType are compared against fixed strings throughout: RegPath "AuthRenew"
        /// or "EndUserRenew" decides the ID-card page and the payment lock, and RegType
        /// "RegRenewal" or "RegPlanChange" decides which branch OnSubmit and PostBillMast take.
        /// </summary>
        [Parameter] public string RegPath { get; set; }
        [Parameter] public string RegType { get; set; }
        [Inject] protected Membership.Client.Services.StaffUIService StaffUIService { get; set; }
        [Inject]
        protected NavigationManager navigationManager { get; set; }
        /// <summary>
        /// Plan is the plan id for a renewal; Load and OnSubmit copy it into ItMastId, and the plan
        /// dropdown is disabled for renewals so the value cannot change.
        /// </summary>
        [Parameter]
        public string? Plan { get; set; }
        [Parameter]
        public string? Valaya { get; set; }
        [Parameter]
        public string? MobileNo { get; set; }
        [Parameter]
        public string? AadharIdNo { get; set; }
        [Inject] protected DialogService? DialogService { get; set; }
        [Inject]
        protected Membership.Client.Services.UIServices UIServices { get; set; } = null!;
        /// <summary>
        /// Plan list that feeds the plan dropdown; OnPlanChange refetches it and PostBillMast
        /// searches it for the chosen plan's name.
        /// </summary>
        protected IEnumerable<ITMast> MembershipPlan { get; set; } = null!;
        protected IEnumerable<PLCodeMast> PaymentMode { get; set; } = null!;
        /// <summary>
        /// Fee and term settings for a plan, reloaded by OnSubmit, OnPlanChange and PostBillMast,
        /// so each reader sees whichever plan was fetched last.
        /// </summary>
        protected MemShipAcNoSetting MemShipAcNoSetting { get; set; } = null!;
        protected PaymentDet PaymentDet { get; set; } = null!;
        protected MemberShipView MemberShipView { get; set; } = null!;
        [Inject] protected IJSRuntime JSRuntime { get; set; }
        protected IEnumerable<AcMast> AcMastPfix { get; set; } = new List<AcMast>();
        protected PartyMastModel partyMastModel { get; set; } = null!;
        protected AcMastModel AcMastModel { get; set; }=null!;
        protected BillMastModel BillMastModel { get; set; }=null!;
        protected OrderMast OrderMastModel { get; set; }= null!;
        /// <summary>
        /// Passed to the payment service by OnlinePayment; it is filled from the party record just
        /// before the order is created.
        /// </summary>
        public Database.Core.Domain.RegistrationModel registrationModel = new();
        public Database.Core.Domain.RazorPayOptionModel razorPayOptionModel = new();
        /// <summary>
        /// Result of GetSdid; only the first two entries are used, as Sdid and Remarks.
        /// </summary>
        public List<string> DataList { get; private set; } = new List<string>();
        /// <summary>
        /// ItMastId is the selected plan id, bound two-way to the plan dropdown; ItMastName is the
        /// plan name shown in the summary card.
        /// </summary>
        private string DesignationId = string.Empty, KindId = string.Empty, ItMastId = string.Empty, ItMastName = string.Empty, GetAcmastId=string.Empty;
        /// <summary>
        /// Fee chosen in OnPlanChange as Amount plus RegAmount; it stays 0 until a plan is picked,
        /// and OnSubmit copies it to the party record for non-renewals.
        /// </summary>
        private decimal Amount = 0.00m;
        /// <summary>
        /// Sdid is passed to every GetMemShipAcNoSetting call, so the fee settings depend on it.
        /// </summary>
        public string? Sdid { get; private set; }
        public string? Remarks { get; private set; }
        /// <summary>
        /// Controls the Disabled state of the payment-mode dropdown; it keeps its false default
        /// when no branch in OnInitializedAsync matches.
        /// </summary>
        private bool Disable =false;

        protected override async Task OnInitializedAsync()
        {
            // End-user renewals lock the payment mode at the "L" value that Load assigns, so
            // OnSubmit takes the online path.
            if (RegPath == "EndUserRenew" && RegType == "RegRenewal")
            {
                Disable = true;
            }
            else if (RegPath == "AuthRenew" && RegType=="RegRenewal" || RegPath == "AuthRenew" && RegType != "RegPlanChange")
            {
                Disable = false;
            }
            else if(RegPath == "AuthRenew" && RegType == "RegPlanChange")
            {
                Disable = true;
            }
            // With fewer than two entries, or a null list, Sdid and Remarks stay null and are
            // passed on as null.
            DataList = await UIServices.GetSdid();
            if (DataList != null && DataList.Count >= 2)
            {
                Sdid = DataList[0];
                Remarks = DataList[1];
            }
            // Load runs after Sdid is set, although Load itself does not read it.
            await Load();
        }
        /// <summary>
        /// Called once from OnInitializedAsync to create fresh, empty model graphs so that the
        /// render code and OnSubmit can reach nested members such as BillMast.BillPayMode.PayCode
        /// without null checks.
        /// </summary>
        protected async Task Load()
        {
           
            // Only PartyExtra is created here; OnSubmit replaces the whole model with the stored
            // record before it reads any values.
            partyMastModel = new PartyMastModel() { partyMast = new PartyMast() { PartyExtra = new PartyExtra() } };
            AcMastModel = new AcMastModel() { acMast = new AcMast() };
            // All four nested parts are created now, because the payment dropdown binds to
            // BillPayMode and the summary reads ItRef_F.TradeCode during the first render.
            BillMastModel = new BillMastModel() { BillMast = new BillMast() { BillAdd = new BillAdd(), ItRef_F = new ItRef_F(), BillPayMode = new BillPayMode(), NarrationX = new NarrationX() } };
            BillMastModel.BillMast.NarrationX.Narration = "Registration";
            OrderMastModel = new OrderMast();

            // Id is the inherited member that OnSubmit also uses to load the party and account
            // records.
            GetAcmastId = Id;
            MembershipPlan = await UIServices.GetMemTypes();
            PaymentMode = await UIServices.GetPaymentMode();
            // A plan change starts on pay code "C", and OnSubmit's non-renewal branch always calls
            // OfflinePayment whatever this value is.
            if (RegType == "RegPlanChange")
            {
                BillMastModel.BillMast.BillPayMode.PayCode = "C";
            }
            else
            {
                // Other request types start on "L", which OnSubmit's renewal branch sends to
                // OnlinePayment, and they preselect the route's Plan in the dropdown.
                BillMastModel.BillMast.BillPayMode.PayCode = "L";
                ItMastId = Plan;
            }
        }
        /// <summary>
        /// Form submit handler. It reloads the party, then either renews the plan given by Plan or
        /// changes to the plan picked in the dropdown, stopping with an alert on each rule it
        /// rejects.
        /// </summary>
        protected async Task OnSubmit()
        {
            // The party record is fetched fresh on every submit, which replaces the empty model
            // built by Load, so any values set on the old instance are lost except those reapplied
            // below.
            partyMastModel = await UIServices.GetPartyMastById(Id);
            if (RegType != "RegRenewal") partyMastModel.partyMast.Amount = Amount;  // the fee set by OnPlanChange
            // Generate AreaId from ValayaId
            if (!string.IsNullOrEmpty(partyMastModel.partyMast.AreaId))
            {
                // The party's AreaId is matched against AllMastId in the valaya list, and the
                // match's RefNo becomes the account's RefAcmastId, which PostBillMast later posts
                // with the new account.
                var valayaList = await UIServices.GetValayaList();
                var ValayaDet = valayaList.FirstOrDefault(i => i.AllMastId == partyMastModel.partyMast.AreaId);
                AcMastModel.acMast.RefAcmastId = ValayaDet.RefNo;
            }

            if (RegType == "RegRenewal")
            {
                var AcmastDet = await UIServices.GetAcmastDet(Id);
                // An account whose IsClosed is 1 is rejected before any order or bill is created;
                // PostBillMast sets IsClosed to 1 on the account it creates.
                if (AcmastDet.IsClosed == 1)
                {
                    await DialogService.Alert("This membership is Changed", "Changed", new AlertOptions() { OkButtonText = "Ok" });
                    return;
                }
                ItMastId = Plan;
                MemShipAcNoSetting = await UIServices.GetMemShipAcNoSetting(ItMastId, Sdid, 2);  //renewal
                // The bill amount is the renewal fee plus the registration amount, e.g. Amount 500
                // and RegAmount 100 give 600, and OnlinePayment charges this value.
                BillMastModel.BillMast.ItRef_F.Amount = MemShipAcNoSetting.Amount + MemShipAcNoSetting.RegAmount;
              // Payment goes ahead only when the returned setting belongs to the requested plan;
              // if the ids differ, the method ends with no message.
              if (MemShipAcNoSetting.ITMastId == ItMastId)
                {

                    BillMastModel.BillMast.AcSubId = MemShipAcNoSetting.AcmastID;
                    // AcSubId is first set to the setting's AcmastID so the prefix accounts can be
                    // looked up, and is then overwritten with the member's own account id found by
                    // mobile number.
                    AcMastPfix = await UIServices.GetAcMastPfixById(BillMastModel.BillMast.AcSubId);

                    MemberShipView = await UIServices.GetMemIdData(MobileNo, "");
                    BillMastModel.BillMast.AcSubId = MemberShipView.AcMastId;
                    // The payment-mode dropdown writes into PayCode, so the user's choice (unless
                    // the dropdown is disabled) decides the path here.
                    if (BillMastModel.BillMast.BillPayMode.PayCode == "L")
                    {
                        //Online Payment
                        await OnlinePayment();
                    }
                    else
                    {
                        //Offline Payment
                        await OfflinePayment();
                    }
                }
            }
            else
            {
                bool IsExists = false;
                // The party's existing plan accounts; the first entry is treated as the current
                // plan, so an empty list throws here.
                var PlanList = await UIServices.GetMemPlanDet(partyMastModel.partyMast.PartyMastId);
                // The current plan's settings are fetched first and kept as ActivePriority,
                // because the second call replaces MemShipAcNoSetting with the selected plan's
                // settings. PostBillMast later relies on that second value.
                MemShipAcNoSetting = await UIServices.GetMemShipAcNoSetting(PlanList.FirstOrDefault().DesignationId, Sdid, 1);
                var ActivePriority = MemShipAcNoSetting;
                MemShipAcNoSetting = await UIServices.GetMemShipAcNoSetting(ItMastId, Sdid, 1);
                var selected = MemShipAcNoSetting;
                // Any existing account whose DesignationId equals the chosen plan blocks the
                // request, not only the first one.
                foreach (AcMast _plan in PlanList)
                {
                    if (_plan.DesignationId == ItMastId)
                    {
                        IsExists = true;
                        break;
                    }
                }
                if (IsExists == true)
                {
                    await DialogService.Alert("Already Registered with Selected Plan", "Exists", new AlertOptions() { OkButtonText = "OK", ShowClose = false });
                    return;
                }
                // The change is allowed only when the current plan's PlanPriority number is
                // strictly greater than the selected one's; e.g. current 3 and selected 2 passes,
                // while a selected 3 or 4 is rejected.
                if (ActivePriority.PlanPriority <= selected.PlanPriority)
                {
                    await DialogService.Alert("Select valid Plan, You cannot change to lower priority plan than existing", "Invalid", new ConfirmOptions() { OkButtonText = "OK", ShowClose = false });
                    return;
                }
               
               // Plan changes always take the offline path here, whatever the payment dropdown
               // holds.
               await OfflinePayment();

            }
        }

        /// <summary>
        /// Called after a bill is posted successfully. It Base64-encodes the route's mobile number,
        /// Aadhar number and RegType into the party record, asks the service to mail the ID card,
        /// reports the result, and then navigates to the ID-card page that matches RegPath.
        /// </summary>
        public async Task GenerateIdCard()
        {
            // The values come from the route parameters and not from the party record, so repeated
            // calls do not encode the text twice.
            var encodedMobileNumberBytes = System.Text.Encoding.UTF8.GetBytes(MobileNo);
            var encodedMobileNumber64 = System.Convert.ToBase64String(encodedMobileNumberBytes);
            partyMastModel.partyMast.MobileNo = encodedMobileNumber64;

            var encodedAadharBytes = System.Text.Encoding.UTF8.GetBytes(AadharIdNo);
            var encodedAadhar64 = System.Convert.ToBase64String(encodedAadharBytes);
            partyMastModel.partyMast.AadharIdNo = encodedAadhar64;

            var encodedRegTypeBytes = System.Text.Encoding.UTF8.GetBytes(RegType);
            var encodedRegType64 = System.Convert.ToBase64String(encodedRegTypeBytes);
            partyMastModel.partyMast.RegType = encodedRegType64;

            // Navigation below happens whether or not the mail was sent.
            var SendMailStatus = await UIServices.SendMailToGetIdCard(partyMastModel);

            if (SendMailStatus.IsValid == true)
            {
                await DialogService.Alert("The Email has been sent to the User", "Success");
            }
            else
            {
                await DialogService.Alert("The Email not sent", "Failed");
            }

            // Base64 text can contain '+', '/' and '=', so each value is escaped with
            // Uri.EscapeDataString before it is put in the query string.
            if (RegPath == "AuthRenew")
            {
                navigationManager.NavigateTo($"GenAuthIdCard?MobileNo={Uri.EscapeDataString(partyMastModel.partyMast.MobileNo)}&AadharIdNo={Uri.EscapeDataString(partyMastModel.partyMast.AadharIdNo)}&RegType={Uri.EscapeDataString(partyMastModel.partyMast.RegType)}");
            }
            else
            {
                navigationManager.NavigateTo($"GenEndUserIdCard?MobileNo={Uri.EscapeDataString(partyMastModel.partyMast.MobileNo)}&AadharIdNo={Uri.EscapeDataString(partyMastModel.partyMast.AadharIdNo)}&RegType={Uri.EscapeDataString(partyMastModel.partyMast.RegType)}");
            }
        }


        /// <summary>
        /// Change handler of the plan dropdown; it receives the selected ITMastId as an object and
        /// loads that plan's name, fee and term text for the summary card and for OnSubmit.
        /// </summary>
        private async Task OnPlanChange(object ITMastId)
        {
            var PlanId = ITMastId.ToString();
            // The plan list is refetched on every change; SingleOrDefault throws if two plans
            // share the id, and reading ITName fails if none matches.
            MembershipPlan = await UIServices.GetMemTypes();
            ItMastName = MembershipPlan.SingleOrDefault(i => i.ITMastId == PlanId).ITName;
            MemShipAcNoSetting =await UIServices.GetMemShipAcNoSetting(PlanId,Sdid,1);   //New Membership
            partyMastModel.partyMast.Amount = Amount = MemShipAcNoSetting.Amount + MemShipAcNoSetting.RegAmount;  // Membership fee(+Reg Amount) at the time plan change
            // The setting's Remark is stored as TradeCode, which BuildPlanSummary shows under
            // "Time Period:".
            BillMastModel.BillMast.ItRef_F.TradeCode = MemShipAcNoSetting.Remark;
        }


        /// <summary>
        /// Success callback for the script checkout opened in OnlinePayment. It runs only when a
        /// signature is supplied, and it posts the bill only after the server verifies the
        /// signature and the order update succeeds.
        /// </summary>
        [JSInvokable]
        public async Task GetSuccessStatus(string paymentId, string orderId, string signature)
        {
            if (signature != null)
            {
                if (await StaffUIService.VerifyPaymentSignature(orderId, paymentId, signature))
                {
                    // The gateway order id is stored in Extcode alongside the payment id and
                    // signature, and the order is posted as a modification of the existing row.
                    OrderMastModel.PaymentId = paymentId; OrderMastModel.PaySign = signature; OrderMastModel.Extcode = orderId; OrderMastModel.EntryEnum = EntryEnum.Modified;
                    EntryResponse = await UIServices.PostOrderMast(OrderMastModel);
                    if (EntryResponse.IsValid)
                    {
                        await PostBillMast();
                    }
                    else
                    {
                        await DialogService.Alert("Invalid Payment", "Message");
                    }
                }
                else
                {
                    await DialogService.Alert("Unauthorized Payment Detected", "Message");
                }
            }
        }

        /// <summary>
        /// Failure callback for the script checkout. It records the gateway's reason and
        /// description on the order, sets PaymentStatus to 1, saves the order and asks the user to
        /// retry; no bill is posted.
        /// </summary>
        [JSInvokable]
        public async Task GetFailedStatus(string description, string reason, string order_id, string payment_id)
        {
            OrderMastModel.PaymentId = payment_id; OrderMastModel.remark = "Reason :" + reason + ". Description :" + description; OrderMastModel.Extcode = order_id; OrderMastModel.PaymentStatus = 1; OrderMastModel.EntryEnum = EntryEnum.Modified;
            await UIServices.PostOrderMast(OrderMastModel);
            await DialogService.Alert("Payment Failed, Try again!", "Message");
        }
        /// <summary>
        /// Creates the order, asks the payment service for a gateway order, saves that id on the
        /// order and opens the script checkout. Errors from the service are shown in ErrorPopup,
        /// and exceptions are shown as an alert.
        /// </summary>
        public async Task OnlinePayment()
        {
            try
            {
                // PartyBillNo holds the plan id on every order this page writes.
                OrderMastModel.PartyBillNo = ItMastId;

                registrationModel.Email = partyMastModel.partyMast.Email;
                registrationModel.Mobile = partyMastModel.partyMast.MobileNo;
                registrationModel.Name = partyMastModel.partyMast.Name;
                // The charged amount is the one OnSubmit set on ItRef_F, which is fee plus
                // registration amount.
                registrationModel.Amount = BillMastModel.BillMast.ItRef_F.Amount;
                OrderMastModel.PartymastId = partyMastModel.partyMast.PartyMastId;

                // First post creates the order; the status fields set below are saved only by the
                // second post, once the gateway order id is known.
                EntryResponse = await UIServices.PostOrderMast(OrderMastModel);
                if (EntryResponse.IsValid)
                {
                    OrderMastModel.OrderStatus = 2;
                    OrderMastModel.DeliStatus = 2;
                    OrderMastModel.PaymentStatus = (short)PaymentStatus.InProgress;
                    OrderMastModel.OrderMastId = EntryResponse.Id;
                    // The gateway step is skipped for pay code "C", which leaves the order created
                    // but without a checkout.
                    if (BillMastModel.BillMast.BillPayMode.PayCode != "C")
                    {
                        registrationModel.OrderId = EntryResponse.Id;
                        // The local order id is sent as OrderId so the gateway order can be tied
                        // back to it; the gateway's own id returns in res.OrderId.
                        var res = await UIServices.Payments(registrationModel);
                        OrderMastModel.Extcode = res.OrderId;
                        // An empty gateway id stops the flow without a message, and the checkout
                        // opens only after the order update saves.
                        if (OrderMastModel.Extcode != "")
                        {
                            OrderMastModel.EntryEnum = EntryEnum.Modified;
                            EntryResponse = await UIServices.PostOrderMast(OrderMastModel);
                            if (EntryResponse.IsValid)
                            {
                                // The DotNetObjectReference lets the script call this instance's
                                // [JSInvokable] methods, GetSuccessStatus and GetFailedStatus,
                                // when the checkout finishes.
                                await JSRuntime.InvokeVoidAsync("openRazorpayUI", res, DotNetObjectReference.Create(this));
                            }
                            else
                            {
                                await DialogService.OpenAsync<ErrorPopup>("Info",
                                             new Dictionary<string, object> { { "Errors", EntryResponse.ErrorModel } },
                                             new DialogOptions()
                                             {

                                             });
                            }
                        }
                    }
                }
                else
                {
                    await DialogService.OpenAsync<ErrorPopup>("Info",
                                             new Dictionary<string, object> { { "Errors", EntryResponse.ErrorModel } },
                                             new DialogOptions()
                                             {

                                             });

                }
            }
            catch (Exception ex)
            {
                await DialogService.Alert(ex.Message, "Error", new AlertOptions() { OkButtonText = "Ok" });
            }
        }
        //Post BillMast
        protected async Task<string?> PostBillMast()
        {
            // Posts the bill for the chosen plan, computes its coverage start and end, and then
            // branches on the plan's ProcessFlow: the stand-alone flow finalises the bill, creates
            // the account for non-renewals and ends in GenerateIdCard, while other flows report
            // that approval is pending.
            try
            {
                // Used only by renewals, whose start date is taken from the bill of the first
                // existing plan.
                var PlanList = await UIServices.GetMemPlanDet(partyMastModel.partyMast.PartyMastId);
                partyMastModel.EntryEnum = EntryEnum.Original;
                AcMastModel.acMast.DesignationId = ItMastId;
                BillMastModel.BillMast.BillAdd.DispPartyMastID = partyMastModel.partyMast.PartyMastId;
                BillMastModel.BillMast.Shift = 1;
           
                // The plan is looked up in the list loaded earlier; if it is missing, ItRef_F
                // keeps the amount from OnSubmit and no ITMastId is set before the settings call
                // below.
                var ItMast = MembershipPlan.FirstOrDefault(i => i.ITMastId == ItMastId);
                OrderMastModel.PartyBillNo = ItMastId;
                if (MembershipPlan != null && MembershipPlan.Count() > 0)
                {
                    if (ItMast != null)
                    {
                        ItMastName = ItMast.ITName;
                        // Amount and plan id come from the setting that OnSubmit loaded last,
                        // which for a plan change is the selected plan, not the current one.
                        BillMastModel.BillMast.ItRef_F.Amount = MemShipAcNoSetting.Amount + MemShipAcNoSetting.RegAmount;
                        BillMastModel.BillMast.ItRef_F.ITMastId = MemShipAcNoSetting.ITMastId;
                    }
                }
                // The settings are reloaded for the bill's plan: mode 2 for renewals and otherwise
                // Shift, which was just set to 1, the new-membership mode.
                MemShipAcNoSetting = await UIServices.GetMemShipAcNoSetting(BillMastModel.BillMast.ItRef_F.ITMastId, Sdid, RegType == "RegRenewal" ? (short)2 : BillMastModel.BillMast.Shift);

                if (MemShipAcNoSetting.ProcessFlow == (short)ProcessFlow.Authentication) { BillMastModel.BillMast.T = -1; } // For Manual Approach
                else { BillMastModel.BillMast.T = 0; }  // For Automatic Approach


                // Renewals continue from the previous bill's end date so that coverage has no gap;
                // other requests start now in UTC.
                if (RegType == "RegRenewal")//Renewal
                {
                    var billMast = await UIServices.GetBillMastById(PlanList.FirstOrDefault().AcMastId);
                    BillMastModel.BillMast.ItRef_F.AmcStartDt = billMast.ItRef_F.AmcEndDt;
                }
                else
                {
                    BillMastModel.BillMast.ItRef_F.AmcStartDt = DateTime.UtcNow;
                }
                // With PlanEndDD and PlanEndMM both 0, the term is relative: days, then months,
                // then years are added to the start, e.g. DD 0, MM 6, YY 1 gives eighteen months
                // after the start.
                if (MemShipAcNoSetting.PlanEndDD == 0 && MemShipAcNoSetting.PlanEndMM == 0)
                {
                    BillMastModel.BillMast.ItRef_F.AmcEndDt =
                  BillMastModel.BillMast.ItRef_F.AmcStartDt.Value.AddDays((double)MemShipAcNoSetting.DD).AddMonths((int)MemShipAcNoSetting.MM).AddYears((int)MemShipAcNoSetting.YY);
                }
                else
                {
                    // Otherwise the end is a fixed day: year is the start year plus YY, and month
                    // and day are PlanEndMM and PlanEndDD; e.g. YY 1, PlanEndMM 3, PlanEndDD 31
                    // ends on day 31 of month 3 in the following year, whatever the start month.
                    // An invalid day or month throws and is caught below.
                    BillMastModel.BillMast.ItRef_F.AmcEndDt = new DateTime(BillMastModel.BillMast.ItRef_F.AmcStartDt.Value.Year  + (int)MemShipAcNoSetting.YY, (int)MemShipAcNoSetting.PlanEndMM, (int)MemShipAcNoSetting.PlanEndDD);
                }
                // The returned id is stored before IsValid is checked, so later updates reference
                // the new bill.
                EntryResponse = await UIServices.PostBillMast(BillMastModel);
                BillMastModel.BillMast.BillMastId = EntryResponse.Id;
                if (EntryResponse.IsValid)
                {
                    if (MemShipAcNoSetting.ProcessFlow == (short)ProcessFlow.StandAloneProcess) //1- Automatic | 2 = Manual Approach
                    {
                        // AcHeadId is cleared before the stand-alone update, and the id returned
                        // by the update replaces the stored one.
                        BillMastModel.BillMast.AcHeadId = string.Empty;
                        EntryResponse = await UIServices.UpdateBillMast(BillMastModel);
                        BillMastModel.BillMast.BillMastId = EntryResponse.Id;
                        if (EntryResponse.IsValid)
                        {
                            // Only non-renewals get a new account, copied field by field from the
                            // party record with the chosen plan as DesignationId and the new
                            // bill's id.
                            if (RegType != "RegRenewal")
                            {
                                AcMastModel.acMast.PartyMastId = partyMastModel.partyMast.PartyMastId;
                                AcMastModel.acMast.Name = partyMastModel.partyMast.Name;
                                AcMastModel.acMast.Add1 = partyMastModel.partyMast.Add1;
                                AcMastModel.acMast.Add2 = partyMastModel.partyMast.Add2;
                                AcMastModel.acMast.Email = partyMastModel.partyMast.Email;
                                AcMastModel.acMast.MobileNo = partyMastModel.partyMast.MobileNo;
                                AcMastModel.acMast.DesignationId = ItMastId;
                                AcMastModel.acMast.Post = partyMastModel.partyMast.Post;
                                AcMastModel.acMast.PinCode = partyMastModel.partyMast.PinCode;
                                AcMastModel.acMast.Amount = partyMastModel.partyMast.Amount;
                                AcMastModel.acMast.Prelation = partyMastModel.partyMast.Prelation;
                                AcMastModel.acMast.sex = partyMastModel.partyMast.sex;
                                AcMastModel.acMast.VillageId = partyMastModel.partyMast.VillageId;
                                AcMastModel.acMast.Pname = partyMastModel.partyMast.Pname;
                                AcMastModel.acMast.BillMastId = BillMastModel.BillMast.BillMastId;
                                if (MemShipAcNoSetting.ProcessFlow == (short)ProcessFlow.StandAloneProcess)
                                {
                                    // First post creates the account; its returned id is then
                                    // written back and the account is posted again as Modified
                                    // with IsClosed 1.
                                    EntryResponse = await UIServices.PostAcMast(AcMastModel);

                                    //Update BillMast with AcMastId
                                    BillMastModel.BillMast.AcSubId = EntryResponse.Id;
                                    AcMastModel.acMast.AcMastId = EntryResponse.Id;
                                    AcMastModel.acMast.IsClosed = 1;
                                    AcMastModel.EntryEnum = EntryEnum.Modified;
                                    await UIServices.PostAcMast(AcMastModel);

                                    //Update OrderMast with AcMastId
                                    BillMastModel.BillMast.AcSubId = EntryResponse.Id;  //for Section update
                                    // The new account id is also written to the bill's AcSubId and
                                    // AcmastId so that the modified bill post below links the bill
                                    // to it.
                                    OrderMastModel.AcmastId = EntryResponse.Id;

                                    BillMastModel.BillMast.AcmastId = EntryResponse.Id;  //for Details update
                                    BillMastModel.BillMast.NarrationX.Narration = "Membership Registration";
                                    BillMastModel.EntryEnum = EntryEnum.Modified;
                                    // The narration changes from "Registration", set in Load, to
                                    // "Membership Registration" on this final update, and the ID
                                    // card is generated only if the update succeeds.
                                    EntryResponse = await UIServices.PostBillMast(BillMastModel);
                                    if (EntryResponse.IsValid)
                                    {
                                            // Send Mail
                                            await GenerateIdCard();
                                    }
                                }
                            }
                            else
                            {
                                // Renewals reuse the existing account and only update the bill's
                                // narration before generating the card.
                                BillMastModel.BillMast.NarrationX.Narration = "Membership Registration";
                                BillMastModel.EntryEnum = EntryEnum.Modified;
                                EntryResponse = await UIServices.PostBillMast(BillMastModel);
                                if (EntryResponse.IsValid)
                                {
                                        // Send Mail
                                        await GenerateIdCard();
                                }
                            }

                        }

                    }
                    else
                    {
                        // Flows other than stand-alone leave the bill for manual approval and move
                        // to the member list without creating an account or an ID card.
                        await DialogService.Alert("Approval Pending", "Pending", new AlertOptions() { OkButtonText = "Ok" });
                        NavigationManager.NavigateTo("MemberList");
                    }

                }
                else
                {
                    // A failed first bill post shows the service's errors, and nothing else runs.
                    await DialogService.OpenAsync<ErrorPopup>("Error",
                                             new Dictionary<string, object> { { "Error", EntryResponse.ErrorModel } },
                                             new DialogOptions()
                                             {

                                             });
                }
            }
            catch (Exception ex)
            {
                await DialogService.Alert(ex.Message, "Error", new AlertOptions() { OkButtonText = "Ok" });
            }
            return null;
        }
        /// <summary>
        /// Creates the order for an offline or plan-change payment, then saves it again with
        /// pending status and moves on to PostBillMast. If either post is invalid, the method stops
        /// without a message.
        /// </summary>
        protected async Task OfflinePayment()
        {
            // For non-renewals the party id is also set as the bill's dispatch party; the order's
            // party id is set for every request type just below.
            if (RegType != "RegRenewal")
            {
                BillMastModel.BillMast.BillAdd.DispPartyMastID = partyMastModel.partyMast.PartyMastId;
                OrderMastModel.PartymastId = partyMastModel.partyMast.PartyMastId;
            }
            OrderMastModel.PartyBillNo = ItMastId;
            OrderMastModel.PartymastId = partyMastModel.partyMast.PartyMastId;
            // First post creates the order; its id is stored so that the second post, marked
            // Modified, updates the same row.
            EntryResponse = await UIServices.PostOrderMast(OrderMastModel);
            OrderMastModel.OrderMastId = EntryResponse.Id;
            if (EntryResponse.IsValid)
            {
                // Offline orders are saved as Pending with DeliStatus 1, unlike the online path,
                // which uses 2 for both status fields.
                OrderMastModel.OrderStatus = (short)OrderStatus.Pending;
                OrderMastModel.DeliStatus = 1;
                OrderMastModel.PaymentStatus = (short)PaymentStatus.InProgress;
                OrderMastModel.EntryEnum = EntryEnum.Modified;
                EntryResponse = await UIServices.PostOrderMast(OrderMastModel);
                if (EntryResponse.IsValid)
                {
                    await PostBillMast();
                }
            }
        }

        /// <summary>
        /// Builds the page by hand as a template form bound to partyMastModel, containing a card
        /// with the selection fields, the plan summary and a Register submit button. The sequence
        /// numbers are fixed per call site, which Blazor's diffing relies on; gaps between them do
        /// no harm.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenTemplateForm<PartyMastModel>>(0);
            // Submit fires only when the form's validation passes, and it calls OnSubmit.
            builder.AddAttribute(1, "Submit", EventCallback.Factory.Create<PartyMastModel>(this, OnSubmit));
            builder.AddAttribute(2, "Data", partyMastModel);
            // The form is hidden until partyMastModel exists; Load creates it during
            // initialisation.
            builder.AddAttribute(3, "Visible", partyMastModel != null);
            builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
            {
                formBuilder.OpenComponent<RadzenCard>(5);
                formBuilder.AddAttribute(6, "Style", "width:500px");
                formBuilder.AddAttribute(7, "ChildContent", (RenderFragment)(cardBuilder =>
                {
                    cardBuilder.OpenComponent<RadzenPanel>(8);
                    cardBuilder.AddAttribute(9, "ChildContent", (RenderFragment)(panelBuilder =>
                    {
                        panelBuilder.OpenComponent<RadzenContentContainer>(10);
                        panelBuilder.AddAttribute(11, "Style", "background-color:blue");
                        panelBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(containerBuilder =>
                        {
                            containerBuilder.OpenComponent<RadzenFieldset>(13);
                            containerBuilder.AddAttribute(14, "ChildContent", (RenderFragment)BuildSelectionFields);
                            containerBuilder.CloseComponent();

                            containerBuilder.OpenComponent<RadzenFieldset>(73);
                            containerBuilder.AddAttribute(74, "ChildContent", (RenderFragment)BuildPlanSummary);
                            containerBuilder.CloseComponent();

                            containerBuilder.OpenComponent<RadzenFieldset>(142);
                            containerBuilder.AddAttribute(143, "ChildContent", (RenderFragment)(fieldsetBuilder =>
                            {
                                fieldsetBuilder.OpenComponent<RadzenButton>(144);
                                fieldsetBuilder.AddAttribute(145, "Text", "Register");
                                fieldsetBuilder.AddAttribute(146, "Variant", Variant.Flat);
                                // A Submit-type button posts the enclosing form, which triggers
                                // the Submit handler above rather than a click handler.
                                fieldsetBuilder.AddAttribute(147, "ButtonType", ButtonType.Submit);
                                fieldsetBuilder.AddAttribute(148, "class", "justify-content-end");
                                fieldsetBuilder.CloseComponent();
                            }));
                            containerBuilder.CloseComponent();
                        }));
                        panelBuilder.CloseComponent();
                    }));
                    cardBuilder.CloseComponent();
                }));
                formBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the plan dropdown and the payment-mode dropdown, each bound two-way to state
        /// that OnSubmit reads.
        /// </summary>
        private void BuildSelectionFields(RenderTreeBuilder builder)
        {
            // Membership plan row
            builder.OpenComponent<RadzenRow>(15);
            builder.AddAttribute(16, "class", "pb-1");
            builder.AddAttribute(17, "ChildContent", (RenderFragment)(rowBuilder =>
            {
                rowBuilder.OpenComponent<RadzenColumn>(18);
                rowBuilder.AddAttribute(19, "Size", 12);
                rowBuilder.AddAttribute(20, "SizeMD", 4);
                rowBuilder.AddAttribute(21, "SizeSM", 12);
                rowBuilder.AddAttribute(22, "ChildContent", (RenderFragment)(columnBuilder =>
                {
                    columnBuilder.OpenComponent<RadzenLabel>(23);
                    columnBuilder.AddAttribute(24, "Component", "TextBox1");
                    columnBuilder.AddAttribute(25, "Text", "Membership Plan:");
                    columnBuilder.AddAttribute(26, "Style", "width: 100%");
                    columnBuilder.CloseComponent();
                }));
                rowBuilder.CloseComponent();

                rowBuilder.OpenComponent<RadzenColumn>(28);
                rowBuilder.AddAttribute(29, "Size", 12);
                rowBuilder.AddAttribute(30, "SizeMD", 8);
                rowBuilder.AddAttribute(31, "SizeSM", 12);
                rowBuilder.AddAttribute(32, "ChildContent", (RenderFragment)(columnBuilder =>
                {
                    // Plan dropdown: it shows ITName, stores ITMastId in ItMastId and runs
                    // OnPlanChange on change so that the summary card and Amount follow the
                    // selection.
                    columnBuilder.OpenComponent<RadzenDropDown<string>>(33);
                    columnBuilder.AddAttribute(34, "Data", MembershipPlan);
                    columnBuilder.AddAttribute(35, "TextProperty", "ITName");
                    columnBuilder.AddAttribute(36, "ValueProperty", "ITMastId");
                    columnBuilder.AddAttribute(37, "Placeholder", "Select Membership Plan");
                    columnBuilder.AddAttribute(38, "Change", EventCallback.Factory.Create<object>(this, OnPlanChange));
                    columnBuilder.AddAttribute(39, "Style", "width: 70%");
                    // Renewals keep the plan from the route, so the dropdown is disabled for them.
                    columnBuilder.AddAttribute(40, "Disabled", RegType == "RegRenewal");
                    columnBuilder.AddAttribute(41, "Value", ItMastId);
                    columnBuilder.AddAttribute(42, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ItMastId = value));
                    columnBuilder.AddAttribute(43, "ValueExpression", (Expression<Func<string>>)(() => ItMastId));
                    columnBuilder.CloseComponent();
                }));
                rowBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            // Payment mode row
            builder.OpenComponent<RadzenRow>(45);
            builder.AddAttribute(46, "class", "mb-1");
            builder.AddAttribute(47, "ChildContent", (RenderFragment)(rowBuilder =>
            {
                rowBuilder.OpenComponent<RadzenColumn>(48);
                rowBuilder.AddAttribute(49, "Size", 12);
                rowBuilder.AddAttribute(50, "SizeMD", 4);
                rowBuilder.AddAttribute(51, "SizeSM", 12);
                rowBuilder.AddAttribute(52, "ChildContent", (RenderFragment)(columnBuilder =>
                {
                    columnBuilder.OpenComponent<RadzenLabel>(53);
                    columnBuilder.AddAttribute(54, "Component", "TextBox1");
                    columnBuilder.AddAttribute(55, "Text", "Payment Mode :");
                    columnBuilder.AddAttribute(56, "Style", "width: 100%");
                    columnBuilder.CloseComponent();
                }));
                rowBuilder.CloseComponent();

                rowBuilder.OpenComponent<RadzenColumn>(58);
                rowBuilder.AddAttribute(59, "Size", 12);
                rowBuilder.AddAttribute(60, "SizeMD", 8);
                rowBuilder.AddAttribute(61, "SizeSM", 12);
                rowBuilder.AddAttribute(62, "ChildContent", (RenderFragment)(columnBuilder =>
                {
                    // Payment-mode dropdown: it stores the selected StrCode in PayCode, which
                    // decides between online and offline payment for renewals.
                    columnBuilder.OpenComponent<RadzenDropDown<string>>(63);
                    columnBuilder.AddAttribute(64, "Data", PaymentMode);
                    // Disable was set in OnInitializedAsync from RegPath and RegType; when it is
                    // true, the value assigned in Load stays in place.
                    columnBuilder.AddAttribute(65, "Disabled", Disable);
                    columnBuilder.AddAttribute(66, "ValueProperty", "StrCode");
                    columnBuilder.AddAttribute(67, "TextProperty", "PLCodeName");
                    columnBuilder.AddAttribute(68, "Style", "width: 70%");
                    columnBuilder.AddAttribute(69, "Value", BillMastModel.BillMast.BillPayMode.PayCode);
                    columnBuilder.AddAttribute(70, "ValueChanged", EventCallback.Factory.Create<string>(this, value => BillMastModel.BillMast.BillPayMode.PayCode = value));
                    columnBuilder.AddAttribute(71, "ValueExpression", (Expression<Func<string>>)(() => BillMastModel.BillMast.BillPayMode.PayCode));
                    columnBuilder.CloseComponent();
                }));
                rowBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the summary card with the chosen plan's name, fee and term text, after two empty
        /// columns.
        /// </summary>
        private void BuildPlanSummary(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenRow>(75);
            builder.AddAttribute(76, "ChildContent", (RenderFragment)(rowBuilder =>
            {
                rowBuilder.OpenComponent<RadzenColumn>(77);
                rowBuilder.AddAttribute(78, "Size", 12);
                rowBuilder.AddAttribute(79, "SizeMD", 3);
                rowBuilder.AddAttribute(80, "SizeSM", 12);
                rowBuilder.CloseComponent();

                rowBuilder.OpenComponent<RadzenColumn>(82);
                rowBuilder.AddAttribute(83, "Size", 12);
                rowBuilder.AddAttribute(84, "SizeMD", 3);
                rowBuilder.AddAttribute(85, "SizeSM", 12);
                rowBuilder.CloseComponent();

                rowBuilder.OpenComponent<RadzenColumn>(87);
                rowBuilder.AddAttribute(88, "Size", 12);
                rowBuilder.AddAttribute(89, "SizeMD", 9);
                rowBuilder.AddAttribute(90, "SizeSM", 12);
                rowBuilder.AddAttribute(91, "ChildContent", (RenderFragment)(columnBuilder =>
                {
                    columnBuilder.OpenComponent<RadzenCard>(92);
                    columnBuilder.AddAttribute(93, "Style", "max-width: 100%;background-color:azure");
                    // The card is visible only when the party record has a DesignationId, which
                    // the empty record from Load does not have.
                    columnBuilder.AddAttribute(94, "Visible", partyMastModel.partyMast.DesignationId != null);
                    columnBuilder.AddAttribute(95, "ChildContent", (RenderFragment)(cardBuilder =>
                    {
                        cardBuilder.OpenComponent<RadzenStack>(96);
                        cardBuilder.AddAttribute(97, "Orientation", Orientation.Horizontal);
                        cardBuilder.AddAttribute(98, "JustifyContent", JustifyContent.Start);
                        cardBuilder.AddAttribute(99, "Gap", "1rem");
                        cardBuilder.AddAttribute(100, "Class", "rz-p-4");
                        cardBuilder.AddAttribute(101, "ChildContent", (RenderFragment)(outerStackBuilder =>
                        {
                            outerStackBuilder.OpenComponent<RadzenStack>(102);
                            outerStackBuilder.AddAttribute(103, "Gap", "0");
                            outerStackBuilder.AddAttribute(104, "ChildContent", (RenderFragment)(stackBuilder =>
                            {
                                stackBuilder.OpenComponent<RadzenText>(105);
                                stackBuilder.AddAttribute(106, "TextStyle", TextStyle.Overline);
                                stackBuilder.AddAttribute(107, "class", "rz-display-flex rz-my-0");
                                stackBuilder.AddAttribute(108, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(109, "Membership Plan:")));
                                stackBuilder.CloseComponent();

                                stackBuilder.OpenComponent<RadzenText>(111);
                                stackBuilder.AddAttribute(112, "TextStyle", TextStyle.Body1);
                                stackBuilder.AddAttribute(113, "TValue", "string");
                                stackBuilder.AddAttribute(114, "ChildContent", (RenderFragment)(textBuilder =>
                                {
                                    textBuilder.OpenElement(115, "b");
                                    textBuilder.AddContent(116, ItMastName);
                                    textBuilder.CloseElement();
                                }));
                                stackBuilder.CloseComponent();

                                stackBuilder.OpenComponent<RadzenText>(118);
                                stackBuilder.AddAttribute(119, "TextStyle", TextStyle.Overline);
                                stackBuilder.AddAttribute(120, "class", "rz-display-flex rz-mt-4 rz-mb-0");
                                stackBuilder.AddAttribute(121, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(122, "Amount:")));
                                stackBuilder.CloseComponent();

                                stackBuilder.OpenComponent<RadzenText>(124);
                                stackBuilder.AddAttribute(125, "TextStyle", TextStyle.Body1);
                                stackBuilder.AddAttribute(126, "ChildContent", (RenderFragment)(textBuilder =>
                                {
                                    textBuilder.OpenElement(127, "b");
                                    // A zero amount, which means no plan has been chosen yet, is
                                    // shown as a blank.
                                    textBuilder.AddContent(128, partyMastModel.partyMast.Amount == 0 ? " " : partyMastModel.partyMast.Amount.ToString());
                                    textBuilder.CloseElement();
                                }));
                                stackBuilder.CloseComponent();

                                stackBuilder.OpenComponent<RadzenText>(130);
                                stackBuilder.AddAttribute(131, "TextStyle", TextStyle.Overline);
                                stackBuilder.AddAttribute(132, "class", "rz-display-flex rz-mt-4 rz-mb-0");
                                stackBuilder.AddAttribute(133, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(134, "Time Period:")));
                                stackBuilder.CloseComponent();

                                stackBuilder.OpenComponent<RadzenText>(136);
                                stackBuilder.AddAttribute(137, "TextStyle", TextStyle.Body1);
                                stackBuilder.AddAttribute(138, "ChildContent", (RenderFragment)(textBuilder =>
                                {
                                    textBuilder.OpenElement(139, "b");
                                    // TradeCode holds the plan setting's Remark, copied in
                                    // OnPlanChange.
                                    textBuilder.AddContent(140, BillMastModel.BillMast.ItRef_F.TradeCode);
                                    textBuilder.CloseElement();
                                }));
                                stackBuilder.CloseComponent();
                            }));
                            outerStackBuilder.CloseComponent();
                        }));
                        cardBuilder.CloseComponent();
                    }));
                    columnBuilder.CloseComponent();
                }));
                rowBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

    }
}
