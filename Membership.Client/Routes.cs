/*
 * Builds the app's routing tree in code. During prerendering it shows only a loading panel. Once
 * interactive, it wraps a Router in cascading authentication state so each matched page renders
 * through AuthorizeRouteView. Pages the user may not see hand off to RedirectToLogin, passing
 * whether the user is signed in; that flag decides between the login page and the Unauthorized
 * page. Addresses with no matching route get a 'Not found' title and a centred message inside
 * MainLayout.
 */
using System.Reflection;

namespace Membership.Client;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Blazr.RenderState;
using Membership.Client.Shared.MainLayout;

public class Routes : ComponentBase
{
    [Inject]
    private IBlazrRenderStateService RenderState { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // While RenderState reports a prerender, only the loading panel is emitted and the method
        // returns early, so no router or authorization check runs until the interactive render.
        if (RenderState.IsPreRender)
        {
            __builder.OpenComponent<global::Membership.Shared.LoadingPanel.Loading>(0);
            __builder.CloseComponent();
            return;
        }

        // The numeric arguments are sequence numbers that the renderer uses to match frames across
        // renders. Each call site keeps its own constant, so any new frame needs a new literal
        // number rather than a computed one.
        __builder.OpenComponent<CascadingAuthenticationState>(1);
        __builder.AddAttribute(2, "ChildContent", (RenderFragment)((__builder2) => {
            __builder2.OpenComponent<Router>(3);
            // Only routable components in this assembly are discovered, since no additional
            // assemblies are passed to the Router.
            __builder2.AddComponentParameter(4, "AppAssembly", (global::System.Reflection.Assembly)typeof(global::Membership.Client.Routes).Assembly);
            __builder2.AddAttribute(5, "Found", (RenderFragment<RouteData>)((routeData) => (__builder3) => {
                __builder3.OpenComponent<AuthorizeRouteView>(6);
                __builder3.AddComponentParameter(7, "RouteData", (global::Microsoft.AspNetCore.Components.RouteData)(routeData));
                // Runs when authorization for the matched route fails. The cascaded
                // AuthenticationState tells RedirectToLogin whether the user is anonymous, which
                // leads to login, or signed in but lacking rights, which leads to Unauthorized.
                __builder3.AddAttribute(8, "NotAuthorized", (RenderFragment<AuthenticationState>)((context) => (__builder4) => {
                    __builder4.OpenComponent<RedirectToLogin>(9);
                    __builder4.AddComponentParameter(10, "IsAuthenticated", (bool)(context.User.Identity.IsAuthenticated));
                    __builder4.CloseComponent();
                }
                ));
                // An empty fragment shows nothing while authorization is still being evaluated, in
                // place of the default 'Authorizing...' text.
                __builder3.AddAttribute(11, "Authorizing", (RenderFragment)((__builder4) => {
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            // Rendered when no component matches the address. PageTitle sets the document title,
            // and LayoutView supplies MainLayout around the message because no page and therefore
            // no page layout applies here.
            __builder2.AddAttribute(12, "NotFound", (RenderFragment)((__builder3) => {
                __builder3.OpenComponent<PageTitle>(13);
                __builder3.AddAttribute(14, "ChildContent", (RenderFragment)((__builder4) => {
__builder4.AddContent(15, "Not found");
                }
                ));
                __builder3.CloseComponent();
                // Whitespace markup between the title and the layout; it carries no visible
                // content.
                __builder3.AddMarkupContent(16, "\r\n                ");
                __builder3.OpenComponent<LayoutView>(17);
                __builder3.AddComponentParameter(18, "Layout", (global::System.Type)typeof(global::Membership.Client.Shared.MainLayout.MainLayout));
                __builder3.AddAttribute(19, "ChildContent", (RenderFragment)((__builder4) => {
                    __builder4.OpenComponent<global::Radzen.Blazor.RadzenRow>(20);
                    __builder4.AddAttribute(21, "ChildContent", (RenderFragment)((__builder5) => {
                        __builder5.OpenComponent<global::Radzen.Blazor.RadzenColumn>(22);
                        // Size 12 spans the full row in Radzen's 12-column grid, and the vertical
                        // margins give the message space above and below.
                        __builder5.AddComponentParameter(23, "Size", (global::System.Nullable<int>)12);
                        __builder5.AddComponentParameter(24, "style", "margin-top: 5rem; margin-bottom: 5rem");
                        __builder5.AddAttribute(25, "ChildContent", (RenderFragment)((__builder6) => {
                            __builder6.OpenComponent<global::Radzen.Blazor.RadzenText>(26);
                            __builder6.AddComponentParameter(27, "Text", "Page not found");
                            __builder6.AddComponentParameter(28, "TextStyle", (global::Radzen.Blazor.TextStyle)(global::Radzen.Blazor.TextStyle.DisplayH1));
                            __builder6.AddComponentParameter(29, "style", "margin: 0; margin-bottom: 2rem");
                            __builder6.AddComponentParameter(30, "TextAlign", (global::Radzen.TextAlign)(global::Radzen.TextAlign.Center));
                            __builder6.CloseComponent();
                            __builder6.AddMarkupContent(31, "\r\n                            ");
                            __builder6.OpenComponent<global::Radzen.Blazor.RadzenText>(32);
                            __builder6.AddComponentParameter(33, "Text", "Sorry, but there\'s nothing here!");
                            __builder6.AddComponentParameter(34, "TextStyle", (global::Radzen.Blazor.TextStyle)(global::Radzen.Blazor.TextStyle.H6));
                            __builder6.AddComponentParameter(35, "style", "margin: 0");
                            __builder6.AddComponentParameter(36, "TextAlign", (global::Radzen.TextAlign)(global::Radzen.TextAlign.Center));
                            __builder6.AddComponentParameter(37, "TagName", (global::Radzen.Blazor.TagName)(global::Radzen.Blazor.TagName.P));
                            __builder6.CloseComponent();
                        }
                        ));
                        __builder5.CloseComponent();
                    }
                    ));
                    __builder4.CloseComponent();
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
}
