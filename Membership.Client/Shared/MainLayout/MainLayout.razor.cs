/*
 * Builds the application shell that every routed page renders inside: a header, a collapsible
 * sidebar and a body area, drawn by hand through RenderTreeBuilder calls instead of Razor markup.
 * On first initialization, Load reads the assembly version and fetches a string list from
 * UIServices, whose first entry picks the sidebar logo. Until that load finishes, BuildRenderTree
 * shows only a Loading component. After that it draws the full layout for authorized users and a
 * RedirectToLogin component for everyone else. The sidebarExpanded flag is shared by the header
 * toggle, the body and the sidebar, so one click resizes both areas together.
 */
using Membership.ViewModel.Models.Authentication;
using Membership.ViewModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;
using System;
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Reflection;
using System.Security.Claims;
using System.Text.Json;
using System.Threading.Tasks;
using Membership.Client.Services;
using Membership.Shared.LoadingPanel;

namespace Membership.Client.Shared.MainLayout
{
    /// <summary>
    /// The [Authorize] attribute applies to the layout itself, and the two AuthorizeView blocks in
    /// BuildRenderTree choose between the shell and the login redirect.
    /// </summary>
    [Authorize]
    public class MainLayout : LayoutComponentBase
    {

        /// <summary>
        /// Set only by Load, from the first entry of DataList. It stays null when the list is
        /// missing or too short, and then BuildSidebar shows no logo image.
        /// </summary>
        string Sdid;
        string UserName;

        /// <summary>
        /// Starts true, so the sidebar is open on first render. The same value is passed to
        /// RadzenBody and RadzenSidebar so their widths stay in step.
        /// </summary>
        private bool sidebarExpanded = true;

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

        [Inject]
        protected UIServices UIServices { get; set; }

        protected CurrentUser CurrentUser { get; set; }
        protected ClaimsPrincipal User { get; set; }

        private string AppVersion { get; set; }

        /// <summary>
        /// Declared non-null through default!, but it actually holds whatever UIServices.GetSdid
        /// returns once Load runs, and that result is checked for null before use.
        /// </summary>
        public List<string> DataList { get; private set; } = default!;

        /// <summary>
        /// Gate for BuildRenderTree. While false, only the Loading component is rendered, so the
        /// shell never draws with an unset Sdid or AppVersion.
        /// </summary>
        protected bool IsReadyToLoad { get; set; }

        [Inject]
        protected AuthenticationStateProvider AuthenticationStateProvider { get; set; }



        /// <summary>
        /// Invoked through an EventCallback bound to this component, so Blazor re-renders the
        /// layout after the flip and the new Expanded value reaches the body and the sidebar.
        /// </summary>
        void SidebarToggleClick()
        {
            sidebarExpanded = !sidebarExpanded;
        }

        [Inject]
        protected SecurityService Security { get; set; }

        /// <summary>
        /// Only the Logout item carries a Value. The Users item has no Value and navigates through
        /// its Path instead, so clicking it does not reach the Security call.
        /// </summary>
        protected void ProfileMenuClick(RadzenProfileMenuItem args)
        {
            if (args.Value == "Logout")
            {
                Security.Logout();
            }
        }

        /// <summary>
        /// Blazor renders once while Load is awaited, showing Loading, and renders again after this
        /// task completes. By then IsReadyToLoad is true and the full layout appears.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {

            await Load();

            IsReadyToLoad = true;
        }

        /// <summary>
        /// AppVersion is read from the assembly that defines Program, so the sidebar footer shows
        /// the client build's version.
        /// </summary>
        protected async Task Load()
        {
            AppVersion = typeof(Program).Assembly.GetName().Version.ToString();

            DataList = await UIServices.GetSdid();
            // A list of two or more entries, such as ["2", "x"], sets Sdid to "2". A one-entry
            // list, an empty list or null leaves Sdid unchanged.
            if (DataList != null && DataList.Count >= 2)
            {
                Sdid = DataList[0];
            }
        }

        /// <summary>
        /// Sequence numbers passed to the builder must be fixed literals that stay the same between
        /// renders, because Blazor diffs render trees by them. Each number identifies one call site
        /// in this class.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!IsReadyToLoad)
            {
                // Uses 144, a number no other call site uses, so this early-return branch never
                // collides with the full layout's sequence numbers.
                builder.OpenComponent<Loading>(144);
                builder.CloseComponent();
                return;
            }

            // Host components for Radzen dialogs, notifications, tooltips and context menus. Pages
            // that call the injected DialogService, NotificationService, TooltipService or
            // ContextMenuService need these rendered once in the layout to display anything.
            builder.OpenComponent<RadzenDialog>(0);
            builder.CloseComponent();
            builder.AddMarkupContent(1, "\r\n    ");
            builder.OpenComponent<RadzenNotification>(2);
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n    ");
            builder.OpenComponent<RadzenTooltip>(4);
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\r\n    ");
            builder.OpenComponent<RadzenContextMenu>(6);
            builder.CloseComponent();

            // Renders only ChildContent, which is shown solely when the user is authorized.
            // Unauthorized users get nothing from this block and are handled by the second
            // AuthorizeView below.
            builder.OpenComponent<AuthorizeView>(7);
            builder.AddAttribute(8, "ChildContent", (RenderFragment<AuthenticationState>)(context => layout =>
            {
                layout.OpenComponent<RadzenLayout>(9);
                // The sidebar occupies the left column across both rows, while the header and body
                // stack in the right column.
                layout.AddComponentParameter(10, "style", "grid-template-areas: 'rz-sidebar rz-header' 'rz-sidebar rz-body';");
                layout.AddAttribute(11, "ChildContent", (RenderFragment)(areas =>
                {
                    areas.OpenComponent<RadzenHeader>(12);
                    // Method groups are cast to RenderFragment, so BuildHeader, BuildBody and
                    // BuildSidebar each receive the builder for that region's child content.
                    areas.AddAttribute(13, "ChildContent", (RenderFragment)BuildHeader);
                    areas.CloseComponent();
                    areas.AddMarkupContent(51, "\r\n            ");

                    areas.OpenComponent<RadzenBody>(52);
                    // Receives the current sidebarExpanded value on each render, so the body
                    // widens when the sidebar collapses.
                    areas.AddComponentParameter(53, "Expanded", sidebarExpanded);
                    areas.AddAttribute(54, "ChildContent", (RenderFragment)BuildBody);
                    areas.CloseComponent();
                    areas.AddMarkupContent(63, "\r\n            ");

                    // Written last in the tree, but it still appears on the left because the grid
                    // template places it by area, not by order.
                    areas.OpenComponent<RadzenSidebar>(64);
                    areas.AddComponentParameter(65, "Expanded", sidebarExpanded);
                    areas.AddComponentParameter(66, "style", "z-index: 2");
                    areas.AddAttribute(67, "ChildContent", (RenderFragment)BuildSidebar);
                    areas.CloseComponent();
                }));
                layout.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(139, "\r\n    ");

            // Supplies only a NotAuthorized fragment, so it renders nothing for signed-in users
            // and shows the login redirect for anyone else.
            builder.OpenComponent<AuthorizeView>(140);
            builder.AddAttribute(141, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => redirect =>
            {
                redirect.OpenComponent<RedirectToLogin>(142);
                redirect.AddComponentParameter(143, "IsAuthenticated", false);
                redirect.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Splits the header into a 5-wide and a 7-wide column, which fills Radzen's 12-column row:
        /// the toggle sits left and the profile menu sits right-aligned.
        /// </summary>
        private void BuildHeader(RenderTreeBuilder header)
        {
            header.OpenComponent<RadzenRow>(14);
            header.AddComponentParameter(15, "JustifyContent", JustifyContent.Start);
            header.AddComponentParameter(16, "AlignItems", AlignItems.Center);
            header.AddComponentParameter(17, "Gap", "0");
            header.AddAttribute(18, "ChildContent", (RenderFragment)(row =>
            {
                row.OpenComponent<RadzenColumn>(19);
                row.AddComponentParameter(20, "Size", 5);
                row.AddAttribute(21, "ChildContent", (RenderFragment)(column =>
                {
                    column.OpenComponent<RadzenSidebarToggle>(22);
                    // Binds SidebarToggleClick with this component as the receiver, so the click
                    // triggers a re-render of the layout.
                    column.AddComponentParameter(23, "Click", EventCallback.Factory.Create<EventArgs>(this, SidebarToggleClick));
                    column.CloseComponent();
                }));
                row.CloseComponent();
                row.AddMarkupContent(24, "\r\n                    ");

                row.OpenComponent<RadzenColumn>(25);
                row.AddComponentParameter(26, "Size", 7);
                row.AddAttribute(27, "ChildContent", (RenderFragment)(column =>
                {
                    column.OpenComponent<RadzenStack>(28);
                    column.AddComponentParameter(29, "AlignItems", AlignItems.Center);
                    column.AddComponentParameter(30, "Orientation", Orientation.Horizontal);
                    column.AddComponentParameter(31, "JustifyContent", JustifyContent.End);
                    column.AddAttribute(32, "ChildContent", (RenderFragment)(stack =>
                    {
                        stack.OpenComponent<RadzenProfileMenu>(33);
                        // Evaluated on each render, so the profile menu hides whenever
                        // SecurityService reports that no one is authenticated.
                        stack.AddComponentParameter(34, "Visible", Security.IsAuthenticated());
                        stack.AddComponentParameter(35, "Click", EventCallback.Factory.Create<RadzenProfileMenuItem>(this, ProfileMenuClick));
                        stack.AddAttribute(36, "ChildContent", (RenderFragment)(menu =>
                        {
                            menu.OpenComponent<RadzenProfileMenuItem>(37);
                            // Navigates to the users page directly through Path, with no click
                            // handling in this class.
                            menu.AddComponentParameter(38, "Path", "application-users");
                            menu.AddComponentParameter(39, "Icon", "person");
                            menu.AddComponentParameter(40, "Text", "Users");
                            menu.CloseComponent();
                            menu.AddMarkupContent(41, "\r\n                                    ");
                            menu.OpenComponent<RadzenProfileMenuItem>(42);
                            menu.AddComponentParameter(43, "Text", "Logout");
                            // This Value string must match the literal checked in
                            // ProfileMenuClick, or Logout will not be called.
                            menu.AddComponentParameter(44, "Value", "Logout");
                            menu.AddComponentParameter(45, "Icon", "power_settings_new");
                            menu.CloseComponent();
                        }));
                        stack.AddAttribute(46, "Template", (RenderFragment)(template =>
                        {
                            // Both the displayed text and the Gravatar email come from
                            // Security.User?.Name, so when User is null both receive null.
                            template.AddContent(47, Security.User?.Name);
                            template.AddMarkupContent(48, "\r\n                                    ");
                            template.OpenComponent<RadzenGravatar>(49);
                            template.AddComponentParameter(50, "Email", Security.User?.Name);
                            template.CloseComponent();
                        }));
                        stack.CloseComponent();
                    }));
                    column.CloseComponent();
                }));
                row.CloseComponent();
            }));
            header.CloseComponent();
        }

        /// <summary>
        /// Places the routed page's Body inside a single full-width column, capped at 1440px and
        /// centred with responsive padding classes.
        /// </summary>
        private void BuildBody(RenderTreeBuilder body)
        {
            body.OpenComponent<RadzenRow>(55);
            body.AddComponentParameter(56, "class", "rz-mx-auto rz-px-4 rz-pt-2 rz-pt-md-4 rz-pt-lg-6 rz-pt-xl-12 rz-pb-2 rz-pb-lg-12");
            body.AddComponentParameter(57, "Style", "max-width: 1440px;");
            body.AddAttribute(58, "ChildContent", (RenderFragment)(row =>
            {
                row.OpenComponent<RadzenColumn>(59);
                row.AddComponentParameter(60, "Size", 12);
                row.AddAttribute(61, "ChildContent", (RenderFragment)(column =>
                {
                    column.AddContent(62, Body);
                }));
                row.CloseComponent();
            }));
            body.CloseComponent();
        }

        /// <summary>
        /// Builds the sidebar from top to bottom: a brand block with a logo and title, a Home menu,
        /// a menu of member lists, and a footer with the version.
        /// </summary>
        private void BuildSidebar(RenderTreeBuilder sidebar)
        {
            sidebar.OpenComponent<RadzenStack>(68);
            sidebar.AddComponentParameter(69, "AlignItems", AlignItems.Center);
            sidebar.AddComponentParameter(70, "class", "rz-py-4 rz-py-lg-6");
            sidebar.AddComponentParameter(71, "Style", "padding: var(--rz-panel-menu-item-padding); border-bottom: var(--rz-panel-menu-item-border);");
            sidebar.AddAttribute(72, "ChildContent", (RenderFragment)(brand =>
            {
                // The three checks are exclusive string comparisons. For example, Sdid "Z" adds
                // only the Demo image, while null or any other value adds no image and leaves just
                // the "Membership" text.
                if (Sdid == "1")
                {
                    brand.OpenComponent<RadzenImage>(73);
                    brand.AddComponentParameter(74, "Path", "images/logo1.png");
                    brand.CloseComponent();
                }
                if (Sdid == "2")
                {
                    brand.OpenComponent<RadzenImage>(75);
                    brand.AddComponentParameter(76, "Path", "images/belviren-logo.png");
                    brand.CloseComponent();
                }
                if (Sdid == "Z")
                {
                    brand.OpenComponent<RadzenImage>(77);
                    brand.AddComponentParameter(78, "Path", "images/Demo.png");
                    brand.CloseComponent();
                }
                brand.OpenComponent<RadzenText>(79);
                brand.AddComponentParameter(80, "Text", "Membership");
                brand.AddComponentParameter(81, "TextStyle", TextStyle.Subtitle1);
                brand.AddComponentParameter(82, "class", "rz-mb-0");
                brand.AddComponentParameter(83, "style", "color: var(--rz-sidebar-color);");
                brand.CloseComponent();
            }));
            sidebar.CloseComponent();
            sidebar.AddMarkupContent(84, "\r\n                ");

            // Home sits in its own RadzenPanelMenu, separate from the list menu below, so the two
            // render as distinct groups.
            sidebar.OpenComponent<RadzenPanelMenu>(85);
            sidebar.AddAttribute(86, "ChildContent", (RenderFragment)(menu =>
            {
                menu.OpenComponent<RadzenPanelMenuItem>(87);
                menu.AddComponentParameter(88, "Icon", "home");
                menu.AddComponentParameter(89, "Text", "Home");
                menu.AddComponentParameter(90, "Path", "/dashboard");
                menu.CloseComponent();
            }));
            sidebar.CloseComponent();
            sidebar.AddMarkupContent(91, "\r\n                ");

            sidebar.OpenComponent<RadzenPanelMenu>(92);
            sidebar.AddAttribute(93, "ChildContent", (RenderFragment)(menu =>
            {
                menu.OpenComponent<RadzenPanelMenuItem>(94);
                menu.AddComponentParameter(95, "Text", "Member List");
                menu.AddComponentParameter(96, "Icon", "view_list");
                menu.AddComponentParameter(97, "Path", "/MemberList");
                menu.CloseComponent();
                menu.AddMarkupContent(98, "\r\n                    \r\n                        ");

                menu.OpenComponent<RadzenPanelMenuItem>(99);
                menu.AddComponentParameter(100, "Text", "Payment Failed List");
                menu.AddComponentParameter(101, "Icon", "list");
                menu.AddComponentParameter(102, "Path", "/MemberFailedList");
                menu.CloseComponent();
                menu.AddMarkupContent(103, "\r\n                        ");

                menu.OpenComponent<RadzenPanelMenuItem>(104);
                menu.AddComponentParameter(105, "Text", "Payment Pending List");
                menu.AddComponentParameter(106, "Icon", "list");
                menu.AddComponentParameter(107, "Path", "/MemPendingList");
                menu.CloseComponent();
                menu.AddMarkupContent(108, "\r\n                        ");

                menu.OpenComponent<RadzenPanelMenuItem>(109);
                menu.AddComponentParameter(110, "Text", "Member Area List");
                menu.AddComponentParameter(111, "Icon", "list");
                menu.AddComponentParameter(112, "Path", "/MemAreaList");
                menu.CloseComponent();
                menu.AddMarkupContent(113, "\r\n                         ");

                menu.OpenComponent<RadzenPanelMenuItem>(114);
                menu.AddComponentParameter(115, "Text", "Membership Due List");
                menu.AddComponentParameter(116, "Icon", "list");
                menu.AddComponentParameter(117, "Path", "/MemExpiryList");
                menu.CloseComponent();
            }));
            sidebar.CloseComponent();
            sidebar.AddMarkupContent(118, "\r\n                ");

            sidebar.OpenComponent<RadzenStack>(119);
            sidebar.AddComponentParameter(120, "AlignItems", AlignItems.Center);
            sidebar.AddComponentParameter(121, "Gap", "0");
            sidebar.AddComponentParameter(122, "class", "rz-py-4 rz-py-lg-6");
            sidebar.AddComponentParameter(123, "Style", "padding: var(--rz-panel-menu-item-padding);");
            sidebar.AddAttribute(124, "ChildContent", (RenderFragment)(footer =>
            {
                footer.OpenComponent<RadzenText>(125);
                // AppVersion is already set at this point, because this fragment only renders
                // after IsReadyToLoad turns true, which happens after Load finishes.
                footer.AddComponentParameter(126, "Text", AppVersion);
                footer.AddComponentParameter(127, "TextStyle", TextStyle.Caption);
                footer.AddComponentParameter(128, "style", "color: var(--rz-text-disabled-color);");
                footer.AddComponentParameter(129, "TagName", TagName.P);
                footer.AddComponentParameter(130, "TextAlign", TextAlign.Center);
                footer.CloseComponent();
                footer.AddMarkupContent(131, "\r\n                    ");

                footer.OpenComponent<RadzenText>(132);
                footer.AddComponentParameter(133, "Text", "Copyright Ⓒ 2023");
                footer.AddComponentParameter(134, "TextStyle", TextStyle.Caption);
                footer.AddComponentParameter(135, "class", "rz-mb-0");
                footer.AddComponentParameter(136, "style", "color: var(--rz-text-disabled-color);");
                footer.AddComponentParameter(137, "TagName", TagName.P);
                footer.AddComponentParameter(138, "TextAlign", TextAlign.Center);
                footer.CloseComponent();
            }));
            sidebar.CloseComponent();
        }
    }
}
