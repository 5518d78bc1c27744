/*
 * Runs the registration page's photo and failed-payment handlers without a browser or server. A
 * subclass of the page fills its services and models directly. A single fake handler records the
 * path and OrderMast body of the request it receives and answers every call with a valid
 * EntryResponse. Each test then checks what the handler captured or which dialog titles the page
 * opened.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Base.UIService.Http;
using Base.ViewModel;
using Base.ViewModel.Entry;
using Membership.Client.Services;
using Membership.ViewModel.Models;
using Radzen;

namespace Membership.Client.Tests
{
    // site.js openRazorpayUI -> checkout 'payment.failed' -> Registration.GetFailedStatus -> UIServices.PostOrderMast.
    public class PaymentCallbackTests
    {
        /// <summary>
        /// Acts both as the IHttpClientFactory given to MyHttpClient and as the message handler
        /// behind every client it creates, so every request ends in SendAsync. Each request
        /// overwrites Path and Posted, so only the last one is kept.
        /// </summary>
        private class Handler : HttpMessageHandler, IHttpClientFactory
        {
            public string Path;
            public OrderMast Posted;

            /// <summary>
            /// Passing false for disposeHandler keeps the shared handler alive when a created
            /// client is disposed, so later requests still reach it and its captured fields stay
            /// readable.
            /// </summary>
            public HttpClient CreateClient(string name) => new HttpClient(this, false) { BaseAddress = new Uri("http://localhost/") };

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Path = request.RequestUri.AbsolutePath;
                // Reads the body with the web serializer defaults, so camelCase property names in
                // the posted JSON map back onto OrderMast.
                Posted = await request.Content.ReadFromJsonAsync<OrderMast>(JsonSerializerOptions.Web, cancellationToken);
                return new HttpResponseMessage(HttpStatusCode.OK) { Content = JsonContent.Create(new EntryResponse { IsValid = true }) };
            }
        }

        private class TestRegistration : Pages.Registration.Registration
        {
            public TestRegistration(UIServices uiServices)
            {
                UIServices = uiServices;
                // The OnOpen handler below replaces any real dialog: it records each title in
                // Shown and closes the dialog, so an awaited dialog finishes with no result.
                DialogService = new DialogService(null, null);
                DialogService.OnOpen += (title, type, parameters, options) => { Shown.Add(title); DialogService.Close(); }; // each dialog closed at once (no result)
                OrderMastModel = new OrderMast { OrderMastId = "ORD1" };
                // Fills in the nested party and photo models that the page's handlers read, so
                // none of them starts out null.
                partyMastModel = new PartyMastModel { partyMast = new PartyMast { PhotoMast = new PhotoMast() } };
            }

            public List<string> Shown { get; } = new();

            /// <summary>
            /// Exposes ProfilePhotoBtnClick so the test can call it directly.
            /// </summary>
            public Task PhotoButton() => ProfilePhotoBtnClick();
        }

        [Fact]
        public async Task Photo_crop_dialog_closed_without_a_picture_keeps_the_form()
        {
            var page = new TestRegistration(new UIServices(new MyHttpClient(new Handler()), null, null));

            await page.PhotoButton(); // CropImage closed (Esc) without "Done": the dialog's result is null

            // Exactly one dialog, with an empty title, was opened. Value stays null, so the page
            // set nothing from the empty result.
            Assert.Equal(new[] { "" }, page.Shown);
            Assert.Null(page.Value);
        }

        [Fact]
        public async Task Failed_payment_posts_order_as_failed()
        {
            var handler = new Handler();
            var page = new TestRegistration(new UIServices(new MyHttpClient(handler), null, null));

            // Arguments as site.js passes the stand-in checkout's error: description, reason, metadata.order_id, metadata.payment_id.
            await page.GetFailedStatus("Payment failed", "payment_failed", "order_X", "pay_Y");

            // The handler keeps only the last request, so these checks apply to the final post
            // that GetFailedStatus makes.
            Assert.Equal("/api/OrderMast/PostOrderMast", handler.Path);
            Assert.Equal("ORD1", handler.Posted.OrderMastId);
            Assert.Equal(1, handler.Posted.PaymentStatus); // 1 = failed: what the Payment Failed List reads
            // The remark puts the reason first and the description second, even though the
            // description is passed first: "Reason :" + reason + ". Description :" + description.
            Assert.Equal("Reason :payment_failed. Description :Payment failed", handler.Posted.remark);
            // The gateway's order and payment ids go to Extcode and PaymentId, while OrderMastId
            // stays the page's own ORD1.
            Assert.Equal("order_X", handler.Posted.Extcode);
            Assert.Equal("pay_Y", handler.Posted.PaymentId);
            Assert.Equal(EntryEnum.Update, handler.Posted.EntryEnum);
        }
    }
}
