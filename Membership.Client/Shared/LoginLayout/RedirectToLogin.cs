/*
 * Renders no markup and only redirects on initialization. Unauthenticated users go to Login,
 * carrying the current relative path as an escaped redirectUrl. Authenticated users go to
 * Unauthorized.
 */
using Microsoft.AspNetCore.Components;

namespace Membership.Client.Shared.LoginLayout
{
    public class RedirectToLogin: ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            
        }
        [Parameter]
        public bool IsAuthenticated { get; set; } = false;
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        protected override async Task OnInitializedAsync()
        {
            if(!IsAuthenticated)
            {
                // For example, at base/orders/5 this gives orders/5, which is escaped to
                // orders%2F5.
                var returnUrl = NavigationManager.ToBaseRelativePath(NavigationManager.Uri);
                if (!string.IsNullOrEmpty(returnUrl))
                {
                    // forceLoad true makes the browser fully reload the login page instead of
                    // routing client-side.
                    NavigationManager.NavigateTo($"Login?redirectUrl={Uri.EscapeDataString(returnUrl)}", true);
                }
                else
                {
                    NavigationManager.NavigateTo("Login", true);
                }
              
            }
            else
            {
                // Client-side navigation with no reload, adding a history entry rather than
                // replacing one.
                NavigationManager.NavigateTo("Unauthorized", false, false);
            }

           
        }
    }
}
