/*
 * Shows a payment confirmation page at /PaymentSuccessMsg: a heading, then a card holding a
 * "Payment Successfull" title and a "Download ID" button. Clicking the button reads the Id query
 * parameter from the current address and opens the DownloadIdCard component in a Radzen dialog,
 * passing that Id as a component parameter. Initialization only awaits Load before the page
 * settles. The two further components declared below, ChildContent and RadzenTab, use the same
 * layout but render no content of their own.
 */
using AutoMapper;
using Membership.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Http;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;
using System;
using System.Net.Http.Json;
using System.Net.NetworkInformation;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;
using Microsoft.AspNetCore.Components.Routing;
using Membership.Client.Pages.DownloadIdCard;
using Membership.Client.Shared.MainLayout;
using static System.Runtime.InteropServices.JavaScript.JSType;
using TextStyle = Radzen.Blazor.TextStyle;

#nullable enable

namespace Membership.Client.Pages.DownloadIdCard
{
    /// <summary>
    /// The page renders inside MainLayout and is reached by navigating to /PaymentSuccessMsg,
    /// typically with an Id query string such as /PaymentSuccessMsg?Id=42.
    /// </summary>
    [Layout(typeof(MainLayout))]
    [Route("/PaymentSuccessMsg")]
    public class PaymentSuccessMsg : BaseComponent
    {
        /// <summary>
        /// Blazor fills these [Inject] properties from the service container before initialization,
        /// so they can be used from OnInitializedAsync onward.
        /// </summary>
        [Inject]
        protected IJSRuntime JSRuntime { get; set; } = default!;
        [Inject]
        protected NavigationManager navigationManager { get; set; }
        [Inject]
        protected DialogService DialogService { get; set; } = default!;
        [Inject]
        protected TooltipService TooltipService { get; set; } = default!;
        [Inject]
        protected ContextMenuService ContextMenuService { get; set; } = default!;
        [Inject]
        protected NotificationService NotificationService { get; set; } = default!;

        /// <summary>
        /// Blazor renders once when this task first yields and renders again after it completes.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await Load();
        }

        private async Task Load()
        {
        }

        /// <summary>
        /// Runs on each button click and reads the address at click time, so a changed query string
        /// is picked up without reloading the page.
        /// </summary>
        protected async Task OnSubmit()
        {
            // ToAbsoluteUri yields a full address, so Uri.Query below contains the leading '?' and
            // the raw query text.
            var uri = new Uri(navigationManager.ToAbsoluteUri(navigationManager.Uri).ToString());
            // ParseQueryString strips the leading '?' and URL-decodes names and values, so
            // "?Id=a%20b" yields the value "a b".
            var query = System.Web.HttpUtility.ParseQueryString(uri.Query);
            // Get returns null when the query has no Id key, and it returns the values joined by
            // commas when Id appears more than once ("?Id=1&Id=2" gives "1,2").
            Id = query.Get("Id");
            // Radzen's first argument is the dialog title, so for Id "42" the title reads
            // "download-id?Id=42" and DownloadIdCard receives "42" as its Id parameter. A missing
            // Id gives the title "download-id?Id=" and a null parameter value.
            await DialogService.OpenAsync<DownloadIdCard>("download-id?Id=" + Id, new Dictionary<string, object> { { "Id", Id } }, null);
        }

        /// <summary>
        /// Builds the page's UI by hand. Each integer is a fixed sequence number that Blazor's
        /// diffing uses to match frames between renders, so each number must stay constant and
        /// unique within its builder.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // This RadzenText has no child content, so the H2 heading it renders is empty.
            __builder.OpenComponent<RadzenText>(0);
            __builder.AddComponentParameter(1, "TextStyle", TextStyle.H5);
            __builder.AddComponentParameter(2, "class", "mb-4");
            __builder.AddComponentParameter(3, "TagName", TagName.H2);
            __builder.CloseComponent();
            // Literal line breaks and indentation are emitted as markup frames; they only add
            // whitespace between elements.
            __builder.AddMarkupContent(4, "\r\n");
            __builder.OpenComponent<RadzenRow>(5);
            // Each nested ChildContent lambda receives its own builder, so the component opened on
            // a builder must be closed on that same builder before the lambda returns.
            __builder.AddAttribute(6, "ChildContent", (RenderFragment)(outerRow =>
            {
                outerRow.OpenComponent<RadzenColumn>(7);
                outerRow.AddComponentParameter(8, "SizeMD", 12);
                outerRow.AddAttribute(9, "ChildContent", (RenderFragment)(outerColumn =>
                {
                    outerColumn.OpenComponent<RadzenCard>(10);
                    outerColumn.AddComponentParameter(11, "Style", "background-color:#0fff00");
                    outerColumn.AddAttribute(12, "ChildContent", (RenderFragment)(card =>
                    {
                        card.OpenComponent<RadzenStack>(13);
                        card.AddComponentParameter(14, "Orientation", Orientation.Horizontal);
                        card.AddComponentParameter(15, "JustifyContent", JustifyContent.Center);
                        card.AddComponentParameter(16, "Gap", "1rem");
                        card.AddComponentParameter(17, "Class", "rz-p-4");
                        card.AddAttribute(18, "ChildContent", (RenderFragment)(outerStack =>
                        {
                            outerStack.OpenComponent<RadzenStack>(19);
                            outerStack.AddComponentParameter(20, "Gap", "0");
                            outerStack.AddAttribute(21, "ChildContent", (RenderFragment)(innerStack =>
                            {
                                innerStack.OpenComponent<RadzenRow>(22);
                                innerStack.AddAttribute(23, "ChildContent", (RenderFragment)(titleRow =>
                                {
                                    titleRow.OpenComponent<RadzenColumn>(24);
                                    titleRow.AddComponentParameter(25, "Size", 12);
                                    titleRow.AddAttribute(26, "ChildContent", (RenderFragment)(titleColumn =>
                                    {
                                        titleColumn.OpenComponent<RadzenText>(27);
                                        titleColumn.AddComponentParameter(28, "TextStyle", TextStyle.Overline);
                                        titleColumn.AddComponentParameter(29, "class", "rz-display-flex rz-mt-4 rz-my-0");
                                        titleColumn.AddAttribute(30, "ChildContent", (RenderFragment)(titleText =>
                                        {
                                            // Added as raw markup, so the h4 inside b is written
                                            // to the DOM as HTML rather than escaped text.
                                            titleText.AddMarkupContent(31, "<b><h4>Payment Successfull</h4></b>");
                                        }));
                                        titleColumn.CloseComponent();
                                    }));
                                    titleRow.CloseComponent();
                                }));
                                innerStack.CloseComponent();
                                innerStack.AddMarkupContent(32, "\r\n                    ");
                                innerStack.OpenComponent<RadzenRow>(33);
                                innerStack.AddAttribute(34, "ChildContent", (RenderFragment)(buttonRow =>
                                {
                                    buttonRow.OpenComponent<RadzenColumn>(35);
                                    // Radzen rows use a 12-column grid, so this empty 3-wide
                                    // column pushes the 6-wide button column that follows it to
                                    // the middle.
                                    buttonRow.AddComponentParameter(36, "Size", 3);
                                    buttonRow.CloseComponent();
                                    buttonRow.AddMarkupContent(37, "\r\n                        ");
                                    buttonRow.OpenComponent<RadzenColumn>(38);
                                    buttonRow.AddComponentParameter(39, "Size", 6);
                                    buttonRow.AddAttribute(40, "ChildContent", (RenderFragment)(buttonColumn =>
                                    {
                                        buttonColumn.OpenComponent<RadzenButton>(41);
                                        buttonColumn.AddComponentParameter(42, "Text", "Download ID");
                                        buttonColumn.AddComponentParameter(43, "TextStyle", "TextStyle.Overline");
                                        buttonColumn.AddComponentParameter(44, "class", "rz-display-flex rz-mt-4 rz-my-0");
                                        // Wrapping OnSubmit with this component as the receiver
                                        // makes Blazor re-render this page after the click
                                        // handler's task completes.
                                        buttonColumn.AddComponentParameter(45, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, OnSubmit));
                                        buttonColumn.CloseComponent();
                                    }));
                                    buttonRow.CloseComponent();
                                }));
                                innerStack.CloseComponent();
                            }));
                            outerStack.CloseComponent();
                        }));
                        card.CloseComponent();
                    }));
                    outerColumn.CloseComponent();
                }));
                outerRow.CloseComponent();
            }));
            __builder.CloseComponent();
        }
    }
}


namespace Membership.Client.Pages.DownloadIdCard {
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Web;
    using System;
    using System.Threading.Tasks;
    using global::Membership.Client.Shared.MainLayout;
    
    
        /// <summary>
        /// Renders nothing, so using this component produces no output beyond what its layout
        /// supplies.
        /// </summary>
        [Layout(typeof(MainLayout))]
        public class ChildContent : ComponentBase
        {
            protected override void BuildRenderTree(RenderTreeBuilder __builder)
            {
            }
        }
}
namespace Membership.Client.Pages.DownloadIdCard {
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Web;
    using System;
    using System.Threading.Tasks;
    using global::Membership.Client.Shared.MainLayout;
    
    
        /// <summary>
        /// Declared in the same namespace as the page, so within that namespace the simple name
        /// RadzenTab refers to this empty component.
        /// </summary>
        [Layout(typeof(MainLayout))]
        public class RadzenTab : ComponentBase
        {
            protected override void BuildRenderTree(RenderTreeBuilder __builder)
            {
            }
        }
}
