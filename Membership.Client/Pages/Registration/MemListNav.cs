/*
 * Routes an authorized user from /MemListNav/{Id} to the Registration component in read-only mode,
 * forwarding the route Id and fixing the registration type to the pending-list variant.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using Membership.Shared.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using System.Text.Json;

namespace Membership.Client.Pages.Registration;

[Authorize]
[Layout(typeof(Shared.MainLayout.MainLayout))]
[Route("/MemListNav/{Id}")]
public class MemListNav : BaseComponent
{
    protected override async Task OnInitializedAsync()
    {
        // Sets the inherited read-only flag before the first render.
        IsReadOnly = true;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Registration>(0);
        builder.AddAttribute(1, "Id", Id);
        // The literal "PendingList" tells Registration which list the record was opened from.
        builder.AddAttribute(2, "RegType", "PendingList");
        builder.CloseComponent();
    }
}
