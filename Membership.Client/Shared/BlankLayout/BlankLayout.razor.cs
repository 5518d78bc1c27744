/*
 * Layout with no page chrome that allows anonymous access, so pages using it can render before
 * sign-in. It injects JS interop, navigation and Radzen dialog, tooltip, context menu and
 * notification services as protected properties for its markup.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Radzen;

namespace Membership.Client.Shared.BlankLayout
{
    [AllowAnonymous]
    public partial class BlankLayout : LayoutComponentBase
    {
        [Inject]
        protected IJSRuntime JSRuntime { get; set; }

        [Inject]
        protected NavigationManager NavigationManager { get; set; }
        [Inject]
        protected DialogService DialogService { get; set; }
        [Inject]
        protected TooltipService TooltipService { get; set; }
        [Inject]
        protected ContextMenuService ContextMenuService { get; set; }
        [Inject]
        protected NotificationService NotificationService { get; set; }
    }
}
