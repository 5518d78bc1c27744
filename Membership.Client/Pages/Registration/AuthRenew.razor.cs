/*
 * Authenticated renewal page that renders PlanChange inside MainLayout and passes along the
 * identifying values taken from the URL. Two routes lead here, and they differ only in a trailing
 * Valaya segment.
 */
using Membership.Shared.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Membership.Client.Shared.PublicLayout;
using Membership.Client.Shared.MainLayout;

namespace Membership.Client.Pages.Registration
{
    [Authorize]
    [Route("/AuthRenew/{Id}/{MobileNo}/{AadharIdNo}/{RegType}/{Plan}")]
    [Route("/AuthRenew/{Id}/{MobileNo}/{AadharIdNo}/{RegType}/{Plan}/{Valaya}")]
    [Layout(typeof(MainLayout))]

    public partial class AuthRenew : BaseComponent
    {
        [Parameter] public string? RegPath { get; set; }
        [Parameter] public string? RegType { get; set; }
        [Parameter] public string? MobileNo { get; set; }
        [Parameter] public string? AadharIdNo { get; set; }
        [Parameter] public string? Valaya { get; set; }
        [Parameter] public string? Plan { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Flags the page read-only once during initialization, before the first render.
            IsReadOnly = true;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PlanChange>(0);
            // RegPath is the literal "AuthRenew", not this page's RegPath parameter, which neither
            // route supplies.
            builder.AddAttribute(1, "RegPath", "AuthRenew");
            builder.AddAttribute(2, "Id", Id);
            builder.AddAttribute(3, "RegType", RegType);
            builder.AddAttribute(4, "AadharIdNo", AadharIdNo);
            builder.AddAttribute(5, "MobileNo", MobileNo);
            // Valaya is forwarded as it is and can be null when the five-segment route matched.
            builder.AddAttribute(6, "Valaya", Valaya);
            builder.AddAttribute(7, "Plan", Plan);
            builder.CloseComponent();
        }
    }
}
