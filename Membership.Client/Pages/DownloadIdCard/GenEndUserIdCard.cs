/*
 * Anonymous page using the public layout that parses the current URL's query string and renders
 * DownloadIdCard with the values found there. Load fills a new PartyMast with MobileNo,
 * AadharIdNo, RegType and AcMastId, and a separate OrderMast with PaymentId. BuildRenderTree
 * passes all five values on as component parameters. Because Load never awaits, both models exist
 * before the first render dereferences them.
 */
using System;
using System.Collections.Specialized;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components.Authorization;
using Radzen;

using Membership.ViewModel.Models;
using Membership.Client;
using Membership.Client.Services;
using Membership.Client.Shared.PublicLayout;
using Membership.Client.Shared.MainLayout;
using Membership.Shared.Components;
using System.Web;

namespace Membership.Client.Pages.DownloadIdCard
{
    [AllowAnonymous]
    [Layout(typeof(PublicLayout))]
    [Route("/GenEndUserIdCard")]
    public class GenEndUserIdCard : BaseComponent
    {

        [Inject]
        protected IJSRuntime JSRuntime { get; set; }
        [Inject]
        protected NavigationManager navigationManager { get; set; }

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

        protected PartyMastModel partyMastModel { get; set; }
        /// <summary>
        /// This model is used only to carry PaymentId from the query string to the rendered
        /// component.
        /// </summary>
        protected OrderMast OrderMastModel { get; set; }
        protected override async Task OnInitializedAsync()
        {
            await Load();
            IsReadOnly = true;
        }

        private async Task Load()
        {
            this.partyMastModel = new PartyMastModel()
            {
                partyMast = new PartyMast(),
            };
            // It is created together with the party model so BuildRenderTree never reads a null
            // OrderMastModel.
            OrderMastModel = new OrderMast();

            var uri = new Uri(this.NavigationManager.ToAbsoluteUri(this.NavigationManager.Uri).ToString());
            // The query is URL-decoded, so ?PaymentId=P1&MobileNo=123 yields PaymentId "P1" and
            // MobileNo "123". Any key not present, such as AadharIdNo here, yields null, which is
            // stored and later passed on unchanged.
            NameValueCollection query = HttpUtility.ParseQueryString(uri.Query);

            //download card
            string MobileNoParam = query.Get("MobileNo");
            string AadharIdNoParam = query.Get("AadharIdNo");
            string PaymentIdParam = query.Get("PaymentId");
            string RegType = query.Get("RegType");
            string AcMastId = query.Get("AcMastId");

            partyMastModel.partyMast.MobileNo = MobileNoParam;
            partyMastModel.partyMast.AadharIdNo = AadharIdNoParam;
            OrderMastModel.PaymentId = PaymentIdParam;
            partyMastModel.partyMast.RegType = RegType;
            partyMastModel.partyMast.AcMastId = AcMastId;


        }

        /// <summary>
        /// Sequence numbers 0–5 are literal constants so Blazor can diff successive renders.
        /// PaymentId comes from OrderMastModel and the other four parameters from the party record.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var party = partyMastModel.partyMast;

            builder.OpenComponent<DownloadIdCard>(0);
            builder.AddComponentParameter(1, "MobileNo", party.MobileNo);
            builder.AddComponentParameter(2, "AadharIdNo", party.AadharIdNo);
            builder.AddComponentParameter(3, "AcMastId", party.AcMastId);
            builder.AddComponentParameter(4, "PaymentId", OrderMastModel.PaymentId);
            builder.AddComponentParameter(5, "RegType", party.RegType);
            builder.CloseComponent();
        }
    }
}
