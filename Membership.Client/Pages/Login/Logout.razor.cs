/*
 * Page shown after logout that displays a centered card with a heading and a Login button. The
 * button's handler navigates to /login. An inline style block defines the div-card border and the
 * full-viewport container-height class used by the markup below it. Of the injected services, only
 * NavigationManager is used in this file.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

using Radzen;
using Radzen.Blazor;

namespace Membership.Client.Pages.Login;

[Route("/logout")]
[Layout(typeof(Shared.PublicLayout.PublicLayout))]
public class Logout : ComponentBase
{
    [Inject]
    protected IJSRuntime JSRuntime { get; set; } = default!;

    [Inject]
    protected NavigationManager NavigationManager { get; set; } = default!;

    [Inject]
    protected DialogService DialogService { get; set; } = default!;

    [Inject]
    protected TooltipService TooltipService { get; set; } = default!;

    [Inject]
    protected ContextMenuService ContextMenuService { get; set; } = default!;

    [Inject]
    protected NotificationService NotificationService { get; set; } = default!;

    /// <summary>
    /// Contains no await, so it runs synchronously and returns a completed task; the Task signature
    /// matches the Func&lt;Task&gt; passed to the click callback.
    /// </summary>
    protected async Task Login()
    {
        NavigationManager.NavigateTo("/login");
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Emitted as raw markup, and it defines the container-height and div-card classes applied
        // to the RadzenContent and card div below.
        builder.AddMarkupContent(0, "<style>\r\n    .div-card{\r\n        border:1px solid var(--border-color);\r\n    }\r\n\r\n    .container-height{\r\n        height:100vh;\r\n    }\r\n</style>\r\n");

        builder.OpenComponent<PageTitle>(1);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(title => title.AddContent(3, "Logout")));
        builder.CloseComponent();

        builder.OpenComponent<RadzenContent>(5);
        builder.AddAttribute(6, "Container", "main");
        builder.AddAttribute(7, "class", "container-height");
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(content =>
        {
            // Each OpenElement needs a matching CloseElement in reverse order; the two closes at
            // the end of this fragment end the card div and the outer centering div.
            content.OpenElement(9, "div");
            content.AddAttribute(10, "class", "h-100 d-flex justify-content-center align-items-center");
            content.OpenElement(11, "div");
            content.AddAttribute(12, "class", "col-12 col-md-6 h-auto d-flex p-4 flex-column div-card");

            content.OpenElement(13, "div");
            content.AddAttribute(14, "class", "row");
            content.OpenElement(15, "div");
            content.AddAttribute(16, "class", "col-12 d-flex justify-content-center mb-2");
            content.OpenComponent<RadzenHeading>(17);
            content.AddAttribute(18, "Text", "You are Logged Out !!!");
            content.AddAttribute(19, "Size", "H3");
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(21, "div");
            content.AddAttribute(22, "class", "row h-100");
            content.OpenElement(23, "div");
            content.AddAttribute(24, "class", "col-12 d-flex justify-content-end");
            content.OpenComponent<RadzenButton>(25);
            content.AddAttribute(26, "Size", ButtonSize.Small);
            content.AddAttribute(27, "Text", "Login");
            content.AddAttribute(28, "Icon", "login");
            // The explicit Func<Task> wrapper selects the callback overload that awaits the
            // method's returned task.
            content.AddAttribute(29, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(Login)));
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();

            content.CloseElement();
            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
