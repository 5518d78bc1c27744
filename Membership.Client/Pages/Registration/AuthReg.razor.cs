/*
 * Authenticated route page that renders the Registration component inside MainLayout and forwards
 * the Id and RegType route values to it.
 */
using Membership.Shared.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Membership.Client.Shared.MainLayout;
using Microsoft.AspNetCore.Components.Forms;

namespace Membership.Client.Pages.Registration
{
    [Authorize]
    [Route("/AuthReg/{Id}/{RegType}")]
    [Layout(typeof(MainLayout))]

    public partial class AuthReg : BaseComponent
    {
        [Parameter] public string? RegType { get; set; }
        [Parameter] public string? RegPath { get; set; }

        protected override async Task OnInitializedAsync()
        {
                // Flags the page read-only once during initialization, before the first render.
                IsReadOnly = true;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Registration>(0);
            // RegPath is sent as the literal "AuthReg" rather than this page's own RegPath
            // parameter, which the route template never fills.
            builder.AddAttribute(1, "RegPath", "AuthReg");
            builder.AddAttribute(2, "Id", Id);
            builder.AddAttribute(3, "RegType", RegType);
            builder.CloseComponent();
        }
    }

}
