/*
 * Component that renders nothing of its own and, on initialization, sends anonymous users to
 * Login, carrying the current address as redirectUrl, and sends signed-in users to Unauthorized.
 */
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Threading.Tasks;

namespace Membership.Client;

using Microsoft.AspNetCore.Components;

public class RedirectToLogin : ComponentBase
{
    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    [Parameter]
    public bool IsAuthenticated { get; set; }

    protected override async Task OnInitializedAsync()
    {
        if (!IsAuthenticated)
        {
            var returnUrl = NavigationManager.ToBaseRelativePath(NavigationManager.Uri);
            if (!string.IsNullOrEmpty(returnUrl))
            {
                // Example: at base/members/list the path is members/list, sent as
                // Login?redirectUrl=members%2Flist; true forces a full page load.
                NavigationManager.NavigateTo($"Login?redirectUrl={Uri.EscapeDataString(returnUrl)}", true);
            }
            else
            { 
                NavigationManager.NavigateTo("Login", true);
            }
        }
        else
        { 
            NavigationManager.NavigateTo("Unauthorized");
        }
    }
}
