/*
 * Renewal page, reachable without sign-in, that renews a membership from route values and starts
 * an online payment. Initialization builds empty models, reads Sdid and calls Load. Load fetches
 * the plan setting; if it matches the route Plan, it loads account and member data and calls
 * RazorpayPayment. RazorpayPayment works out the new period, posts the order, creates a gateway
 * order, posts the order again and opens the checkout in JavaScript. The script calls back
 * GetPaymentId, which records the payment, posts the bill and navigates to the ID card page.
 */
using System.Linq;
using Base.ViewModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Membership.ViewModel.Models;
using Membership.Shared.Components;
using Membership.Shared.Form;
using Radzen;
using Radzen.Blazor;

namespace Membership.Client.Pages.Registration
{

    [Layout(typeof(Shared.PublicLayout.PublicLayout))]
    [AllowAnonymous]
    [Route("/renewal/{MobileNo}/{AadharIdNo}/{Plan}/{RegType}")]

    public class Renewal : BaseComponent
    {
        [Parameter]
        public string RegType { get; set; }
        [Parameter]
        public string MobileNo { get; set; }
        [Parameter]
        public string AadharIdNo { get; set; }
        [Parameter]
        public string Plan { get; set; }

        private string propertyName;
        private string propertyValue;
        private string Sdid;

        [Inject]
        protected NavigationManager navigationManager { get; set; }
        [Inject]
        protected Radzen.DialogService DialogService { get; set; }

        protected IEnumerable<ITMast> MembershipPlan { get; set; }
        [Inject]
        protected Services.UIServices UIServices { get; set; }
        protected IEnumerable<PLCodeMast> PaymentMode { get; set; }

        protected List<ConfigSub> ConfigSubModel { get; set; }
        protected List<LocSec> LocSecModel { get; set; }

        protected MemShipAcNoSetting MemShipAcNoSetting { get; set; }
        protected PaymentDet PaymentDet { get; set; }

        protected MemberShipView MemberShipView { get; set; }

        public List<string> DataList { get; private set; }

        protected IEnumerable<AcMast> AcMastPfix { get; set; } = new List<AcMast>();

        public Database.Core.Domain.RegistrationModel registrationModel = new();
        public Database.Core.Domain.RazorPayOptionModel razorPayOptionModel = new();

        protected PartyMastModel partyMastModel = new PartyMastModel();
        protected BillMastModel BillMastModel = new BillMastModel();
        protected OrderMast OrderMastModel = new OrderMast();
        [Inject]
        protected IJSRuntime JSRuntime { get; set; }


        [Parameter]
        public string QueryString { get; set; }



        /// <summary>
        /// Declared but not read or filled anywhere in this class.
        /// </summary>
        private Dictionary<string, string> queryParameters = new Dictionary<string, string>();

        protected override async Task OnInitializedAsync()
        {
            // Nested objects are created up front so later steps can write ItRef_F and BillPayMode
            // fields without null checks.
            partyMastModel = new PartyMastModel() { partyMast = new PartyMast() };
            BillMastModel = new BillMastModel() { BillMast = new BillMast() { BillAdd = new BillAdd(), ItRef_F = new ItRef_F(), BillPayMode = new BillPayMode(), NarrationX = new NarrationX() } };
            OrderMastModel = new OrderMast();
            DataList = await UIServices.GetSdid();
            // Sdid is set only when the list has at least two entries. Otherwise it stays null and
            // is passed on as null to GetMemShipAcNoSetting.
            if (DataList != null && DataList.Count >= 2)
            {
                Sdid = DataList[0];
            }
            await Load();
        }

        protected async Task Load()
        {
            MembershipPlan = await UIServices.GetMemTypes();
            // The last argument is 0 here and 1 in RazorpayPayment. Each call replaces the field.
            MemShipAcNoSetting = await UIServices.GetMemShipAcNoSetting(Plan, Sdid, 0);
            // If the setting's plan differs from the route Plan, no payment starts and the page
            // shows only its title.
            if (MemShipAcNoSetting.ITMastId == Plan)
            {
                OrderMastModel.AcmastId = MemShipAcNoSetting.AcmastID;
                AcMastPfix = await UIServices.GetAcMastPfixById(OrderMastModel.AcmastId);
                MemberShipView = await UIServices.GetMemIdData(MobileNo, "");
                OrderMastModel.AcmastId = MemberShipView.AcMastId;
                await RazorpayPayment();
            }
        }

        public async Task RazorpayPayment()
        {
            try
            {
                var selectedPlan = MembershipPlan.FirstOrDefault(i => i.ITMastId == Plan);
                OrderMastModel.PartyBillNo = Plan;
                if (MembershipPlan != null && MembershipPlan.Count() > 0 && selectedPlan != null)
                {
                    BillMastModel.BillMast.ItRef_F.ITMastId = selectedPlan.ITName;
                    BillMastModel.BillMast.ItRef_F.Amount = MemShipAcNoSetting.Amount;
                    BillMastModel.BillMast.ItRef_F.ITMastId = MemShipAcNoSetting.ITMastId;
                }
                MemShipAcNoSetting = await UIServices.GetMemShipAcNoSetting(BillMastModel.BillMast.ItRef_F.ITMastId, Sdid, 1);

                var itemRef = BillMastModel.BillMast.ItRef_F;
                // The new period starts at the member's current end date. The end adds DD days,
                // then MM months, then YY years. AddMonths clamps the day, so a start on the 31st
                // with MM 1 ends on the last day of a shorter month. A null DD, MM, YY or start
                // date makes .Value throw, and the catch below shows it as an alert.
                itemRef.AmcStartDt = MemberShipView.AmcEndDt;
                itemRef.AmcEndDt = itemRef.AmcStartDt.Value
                    .AddDays(MemShipAcNoSetting.DD.Value)
                    .AddMonths(MemShipAcNoSetting.MM.Value)
                    .AddYears(MemShipAcNoSetting.YY.Value);

                // If AcMastPfix is empty, FirstOrDefault returns null and this line throws. The
                // catch below reports it.
                registrationModel.Email = AcMastPfix.FirstOrDefault().Email;
                registrationModel.Mobile = MobileNo;
                registrationModel.Name = AcMastPfix.FirstOrDefault().Name;
                // The amount comes from the second setting lookup, not from the first.
                registrationModel.Amount = MemShipAcNoSetting.Amount;

                // The first post creates the order, and its Id becomes the gateway order's
                // reference. The second post, in Edit mode, stores the gateway's order id in
                // Extcode.
                EntryResponse = await UIServices.PostOrderMast(OrderMastModel);
                if (EntryResponse.IsValid)
                {
                    registrationModel.OrderId = EntryResponse.Id;
                    var res = await UIServices.Payments(registrationModel);
                    OrderMastModel.Extcode = res.OrderId;
                    // An empty gateway order id ends the method with no dialog.
                    if (OrderMastModel.Extcode != "")
                    {
                        OrderMastModel.EntryEnum = EntryEnum.Edit;
                        OrderMastModel.OrderMastId = EntryResponse.Id;
                        EntryResponse = await UIServices.PostOrderMast(OrderMastModel);
                        if (EntryResponse.IsValid)
                        {
                            // The object reference lets the script call GetPaymentId on this
                            // component when checkout finishes.
                            await JSRuntime.InvokeVoidAsync("openRazorpayUI", res, DotNetObjectReference.Create(this));
                            return;
                        }
                        await DialogService.OpenAsync<ErrorPopup>("Info", new Dictionary<string, object>() { { "Errors", EntryResponse.ErrorModel } }, new DialogOptions());
                        return;
                    }
                }
                else
                {
                    await DialogService.OpenAsync<ErrorPopup>("Info", new Dictionary<string, object>() { { "Errors", EntryResponse.ErrorModel } }, new DialogOptions());
                }
            }
            catch (Exception ex)
            {
                await DialogService.Alert(ex.Message, "Error", new AlertOptions() { OkButtonText = "Ok" });
            }
        }

        /// <summary>
        /// JSInvokable exposes this method to the script by its name. A null signature only writes
        /// to the console.
        /// </summary>
        [JSInvokable]
        public async Task GetPaymentId(string paymentId, string orderId, string signature)
        {
            if (signature != null)
            {
                OrderMastModel.PaymentId = paymentId;
                OrderMastModel.PaySign = signature;
                OrderMastModel.Extcode = orderId;
                // OrderMastModel is still in Edit mode from RazorpayPayment, so this post updates
                // the same order with the payment id and signature.
                EntryResponse = await UIServices.PostOrderMast(OrderMastModel);
                if (!EntryResponse.IsValid)
                {
                    await DialogService.OpenAsync<ErrorPopup>("Info", new Dictionary<string, object>() { { "Errors", EntryResponse.ErrorModel } }, new DialogOptions());
                    return;
                }
                PaymentDet = await UIServices.GetPaymentsDet(paymentId);
                // The bill amount is replaced by the total the gateway reports for this payment.
                BillMastModel.BillMast.ItRef_F.Amount = PaymentDet.TotalAmt;
                // An empty signature skips the bill post and the ID card navigation.
                if (OrderMastModel.PaySign != "")
                {
                    if (RegType == "Public")
                    {
                        BillMastModel.BillMast.BillPayMode.PayCode = "L";
                    }
                    else
                    {
                        BillMastModel.BillMast.BillPayMode.PayCode = "L";
                    }
                    EntryResponse = await UIServices.PostBillMast(BillMastModel);
                    await GenerateIdCard();
                }
            }
            else
            {
                Console.WriteLine("Failed");
            }
        }

        public async Task GenerateIdCard()
        {
            // RegType is always set to "EndUser" here, whatever the route's RegType was.
            partyMastModel.partyMast.RegType = "EndUser";
            // Mobile, Aadhar and payment id are passed through Encoded. RegType and AcMastId go in
            // raw. Both false arguments do a client-side navigation that adds a history entry.
            navigationManager.NavigateTo($"GenEndUserIdCard?MobileNo={Encoded(MobileNo)}&AadharIdNo={Encoded(AadharIdNo)}&PaymentId={Encoded(OrderMastModel.PaymentId)}&RegType={partyMastModel.partyMast.RegType}&AcMastId={MemberShipView.AcMastId}", false, false);
        }

        // The card page (DownloadIdCard) reads these values base64-encoded.
        private static string Encoded(string value) => Uri.EscapeDataString(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(value ?? "")));

        /// <summary>
        /// The sequence numbers are fixed constants so Blazor can match elements between renders.
        /// The form is bound to partyMastModel but contains only the title text.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenContent>(0);
            builder.AddComponentParameter(1, "Container", "main");
            builder.AddComponentParameter(2, "class", "h-100");
            builder.AddComponentParameter(3, "LoadData", "Load");
            builder.AddComponentParameter(4, "Style", "overflow:initial");
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<RadzenTemplateForm<PartyMastModel>>(6);
                content.AddComponentParameter(7, "Data", partyMastModel);
                content.AddAttribute(8, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                {
                    form.OpenComponent<RadzenText>(9);
                    form.AddAttribute(10, "ChildContent", (RenderFragment)(text => text.AddContent(11, "Renewal Form")));
                    form.CloseComponent();
                }));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

    }
}
