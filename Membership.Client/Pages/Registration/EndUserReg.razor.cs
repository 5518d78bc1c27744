/*
 * Public page, open without sign-in, that renders Registration in PublicLayout for a new
 * registration; both /EndUserReg/{Id} and /MemberReg/{Id} lead here.
 */
using Membership.Shared.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Membership.Client.Shared.PublicLayout;

namespace Membership.Client.Pages.Registration
{
    [AllowAnonymous]
    [Route("/EndUserReg/{Id}")]
    [Route("/MemberReg/{Id}")]
    [Layout(typeof(PublicLayout))]

    public partial class EndUserReg : BaseComponent
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Registration>(0);
            builder.AddAttribute(1, "RegPath", "EndUserReg");
            builder.AddAttribute(2, "Id", Id);
            // RegType is always "New" here because neither route carries it.
            builder.AddAttribute(3, "RegType", "New");
            builder.CloseComponent();
        }
    }
}
