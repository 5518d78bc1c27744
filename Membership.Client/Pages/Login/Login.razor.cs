/*
 * Anonymous login page that reads error, info and redirectUrl from the current query string during
 * initialization and renders a Radzen login form. The form posts to account/login with the
 * redirect URL added as a query parameter. The error and info values are shown in danger and info
 * alerts, and each alert is visible only when its value is non-empty. The login component's
 * reset-password link opens a ResetPassword dialog through DialogService.
 */
using System.Security.Claims;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using Database.Core.Main;

using Microsoft.JSInterop;

using Radzen;
using Radzen.Blazor;

using System.Web;

namespace Membership.Client.Pages.Login;

/// <summary>
/// [AllowAnonymous] keeps this page reachable for users who are not signed in, and it renders
/// inside LoginLayout instead of the main layout.
/// </summary>
[Route("/login")]
[AllowAnonymous]
[Layout(typeof(Shared.LoginLayout.LoginLayout))]
public class Login : ComponentBase
{
    protected string? redirectUrl;
    protected string? error;
    protected string? info;
    protected bool errorVisible;
    protected bool infoVisible;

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

    [Inject]
    protected SecurityService Security { get; set; } = default!;

    protected override async Task OnInitializedAsync()
    {
        // ParseQueryString URL-decodes the values, and Get returns null for a missing key; for
        // example, /login?error=Bad%20login sets error to "Bad login" and leaves info and
        // redirectUrl null.
        var queryStrings = HttpUtility.ParseQueryString(new Uri(NavigationManager.ToAbsoluteUri(NavigationManager.Uri).ToString()).Query);

        error = queryStrings.Get("error");
        info = queryStrings.Get("info");
        redirectUrl = queryStrings.Get("redirectUrl");

        // An empty value such as ?error= counts as absent, so the alert stays hidden.
        errorVisible = !string.IsNullOrEmpty(error);
        infoVisible = !string.IsNullOrEmpty(info);

        await Load();
    }

    private async Task Load()
    {
    }   

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Login")));
        builder.CloseComponent();

        builder.OpenComponent<RadzenText>(4);
        builder.AddAttribute(5, "Text", "Login");
        builder.AddAttribute(6, "TextStyle", TextStyle.H5);
        builder.AddAttribute(7, "TagName", TagName.H2);
        builder.AddAttribute(8, "Style", "color:#0e387a;");
        builder.CloseComponent();

        builder.OpenComponent<RadzenRow>(10);
        builder.AddAttribute(11, "class", "mt-0");
        builder.AddAttribute(12, "ChildContent", (RenderFragment)(row =>
        {
            row.OpenComponent<RadzenColumn>(13);
            row.AddAttribute(14, "SizeMD", 12);
            row.AddAttribute(15, "class", "mt-5");
            row.AddAttribute(16, "ChildContent", (RenderFragment)(column =>
            {
                column.OpenComponent<RadzenTemplateForm<string>>(17);
                // The form posts to this address, and when redirectUrl is null the concatenation
                // leaves the parameter with an empty value.
                column.AddAttribute(18, "Action", " account/login?redirectUrl=" + redirectUrl);
                column.AddAttribute(19, "Data", "login");
                // The form is submitted as an HTTP POST to the Action address rather than handled
                // by a component method.
                column.AddAttribute(20, "Method", "post");
                column.AddAttribute(21, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                {
                    form.OpenComponent<RadzenAlert>(22);
                    form.AddAttribute(23, "Shade", Shade.Lighter);
                    form.AddAttribute(24, "Variant", Variant.Flat);
                    form.AddAttribute(25, "Size", AlertSize.Small);
                    form.AddAttribute(26, "AlertStyle", AlertStyle.Danger);
                    form.AddAttribute(27, "Visible", errorVisible);
                    form.AddAttribute(28, "ChildContent", (RenderFragment)(alert => alert.AddContent(29, error)));
                    form.CloseComponent();

                    form.OpenComponent<RadzenAlert>(31);
                    form.AddAttribute(32, "Shade", Shade.Lighter);
                    form.AddAttribute(33, "Variant", Variant.Flat);
                    form.AddAttribute(34, "Size", AlertSize.Small);
                    form.AddAttribute(35, "AlertStyle", AlertStyle.Info);
                    form.AddAttribute(36, "Visible", infoVisible);
                    form.AddAttribute(37, "ChildContent", (RenderFragment)(alert => alert.AddContent(38, info)));
                    form.CloseComponent();

                    form.OpenComponent<RadzenLogin>(40);
                    form.AddAttribute(41, "AllowResetPassword", true);
                    // The login component shows a reset-password link but no register link.
                    form.AddAttribute(42, "AllowRegister", false);
                    // The entered userName is ignored, and the dialog opens with only its title.
                    form.AddAttribute(43, "ResetPassword", EventCallback.Factory.Create<string>(this, async userName => await DialogService.OpenAsync<ResetPassword>("Reset password")));
                    form.CloseComponent();
                }));
                column.CloseComponent();
            }));
            row.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
