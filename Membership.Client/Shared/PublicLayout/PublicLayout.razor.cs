/*
 * Renders the public page frame, with no sign-in required, whose branding depends on a site code
 * fetched once at startup. OnInitializedAsync awaits Load, which reads the client assembly version
 * and takes the first entry from UIServices.GetSdid into Sdid, then sets IsReadyToLoad.
 * BuildRenderTree shows the Loading component until that flag is set, then passes one of three
 * branding sets to BuildSiteLayout. BuildSiteLayout writes a header banner and a RadzenLayout
 * whose header, body and footer come from the helper methods below, through nested RenderFragment
 * lambdas that carry the styles and the version flag down to them.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Membership.Client.Services;
using Membership.Shared.LoadingPanel;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;

namespace Membership.Client.Shared.PublicLayout;

/// <summary>
/// With AllowAnonymous, authorization checks that honour the attribute do not require a signed-in
/// user for pages using this layout.
/// </summary>
[AllowAnonymous]
public class PublicLayout : LayoutComponentBase
{
    [Inject] protected IJSRuntime JSRuntime { get; set; } = default!;
    [Inject] protected NavigationManager NavigationManager { get; set; } = default!;
    [Inject] protected DialogService DialogService { get; set; } = default!;
    [Inject] protected TooltipService TooltipService { get; set; } = default!;
    [Inject] protected ContextMenuService ContextMenuService { get; set; } = default!;
    [Inject] protected NotificationService NotificationService { get; set; } = default!;
    [Inject] protected UIServices UIServices { get; set; } = default!;
    protected bool IsLoading { get; set; } = false;
    /// <summary>
    /// Stays false until Load has finished. BuildRenderTree shows the Loading component while it is
    /// false and the branded layout once it is true.
    /// </summary>
    protected bool IsReadyToLoad{get;set;}=false;
    /// <summary>
    /// Holds whatever list UIServices.GetSdid returned. Only its first element is read, into Sdid.
    /// </summary>
    public List<string> DataList { get; private set; } = default!;

    /// <summary>
    /// Stays null when GetSdid returns null or an empty list. In that case none of the three
    /// branding branches in BuildRenderTree matches, and after loading only the four service hosts
    /// render.
    /// </summary>
    private string Sdid = null!;

    /// <summary>
    /// Filled in Load and shown in the footer only for layouts built with showVersion true.
    /// </summary>
    protected string AppVersion = null!;

    protected override async Task OnInitializedAsync()
    {
        // Before Load runs, Sdid is still null, so this line prints only the prefix, because C#
        // concatenation treats null as an empty string.
        Console.WriteLine("Before loading : SDID"+Sdid);
        await Load();
        Console.WriteLine("After loading : SDID"+Sdid);
        // This is set only after Load completes. Blazor renders again when OnInitializedAsync's
        // task finishes, and that render replaces the Loading placeholder with the layout.
        IsReadyToLoad=true;
    }
    private async Task Load()
    {
        IsLoading=true;
        // Formats the version of the assembly that contains Program, so the footer reflects the
        // deployed client build.
        AppVersion = typeof(Program).Assembly.GetName().Version.ToString();
        DataList = await UIServices.GetSdid();     
        // The guard covers both a null result and an empty list. Either way Sdid keeps its current
        // value.
        if(DataList!=null &&DataList.Count>0)
        {
            Sdid=DataList[0];
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The dialog, notification, tooltip and context-menu hosts are emitted before the branch.
        // They are therefore present in both the loading and the loaded states, and the matching
        // Radzen services need them to display anything.
        builder.OpenComponent<RadzenDialog>(0);
        builder.CloseComponent();
        builder.OpenComponent<RadzenNotification>(1);
        builder.CloseComponent();
        builder.OpenComponent<RadzenTooltip>(2);
        builder.CloseComponent();
        builder.OpenComponent<RadzenContextMenu>(3);
        builder.CloseComponent();
        if (IsReadyToLoad)
        {
            // Each site code picks the banner padding, main logo, title text and style, an
            // optional side logo, two menu item styles and whether the footer shows the version.
            // Of the three, only code "1" passes a side logo and hides the version.
            if (Sdid == "1")
            {
                BuildSiteLayout(builder, "padding:25px;", "images/Obrivia-Samaja.png",
                    "ಉದಾಹರಣೆ ಸಮುದಾಯ ವೇದಿಕೆ (ರಿ.)",
                    "color: #a10607; font-weight: 800; font-size: 30px",
                    "images/obrivia-logo.png",
                    "color:#fff !important", "color:#fff !important", false);
            }
            // These are separate if statements rather than else-if. Because Sdid holds one value,
            // at most one of them matches.
            if (Sdid == "2")
            {
                BuildSiteLayout(builder, "padding: 10px", "images/belviren-logo.png",
                    "Riverside Community Forum (R)",
                    "color: #a10607; font-weight: 800; font-size: 24px",
                    null,
                    "color:#fff", "color:#fff", true);
            }
            if (Sdid == "Z")
            {
                BuildSiteLayout(builder, "padding: 10px", "images/Demo.png",
                    "Automation Membership Registration Mangaluru",
                    "color: #a10607; font-weight: 800; font-size: 24px",
                    null,
                    "color:#fff", "color:#fff", true);
            }
        }
        else
        {
            builder.OpenComponent<Loading>(4);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Builds the whole page for one branding set. The parameters flow into the banner directly,
    /// and through the lambdas into BuildHeaderRow and BuildFooter.
    /// </summary>
    private void BuildSiteLayout(RenderTreeBuilder builder, string headerStyle, string logoPath, string title,
        string titleStyle, string? sideLogoPath, string homeItemStyle, string memberItemStyle, bool showVersion)
    {
        // The banner is a Bootstrap row of three columns sized 2, 8 and 2, holding the logo, the
        // title and the side logo.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row header");
        builder.AddAttribute(2, "style", headerStyle);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "col-md-2 text-center");
        builder.OpenComponent<RadzenImage>(5);
        builder.AddComponentParameter(6, "Path", logoPath);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-md-8 d-flex");
        builder.AddAttribute(9, "Style", "align-self:center");
        builder.OpenComponent<RadzenText>(10);
        builder.AddComponentParameter(11, "Text", title);
        builder.AddComponentParameter(12, "TextStyle", TextStyle.H5);
        builder.AddComponentParameter(13, "TextAlign", TextAlign.Center);
        builder.AddComponentParameter(14, "TagName", TagName.H5);
        builder.AddComponentParameter(15, "Style", titleStyle);
        builder.CloseComponent();
        builder.CloseElement();

        // This column is hidden below the md breakpoint. The div is always written, even with no
        // side logo, so the 2-8-2 split keeps its width.
        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "col-md-2 d-none d-md-block text-left");
        // A null sideLogoPath, as the "2" and "Z" branches pass, leaves the column empty instead
        // of rendering an image with no path.
        if (sideLogoPath != null)
        {
            builder.OpenComponent<RadzenImage>(18);
            builder.AddComponentParameter(19, "Path", sideLogoPath);
            builder.CloseComponent();
        }
        builder.CloseElement();

        builder.CloseElement();

        // The RadzenLayout content is a lambda. It runs when RadzenLayout renders its child
        // content, and the captured homeItemStyle, memberItemStyle and showVersion values reach
        // the nested builders that way.
        builder.OpenComponent<RadzenLayout>(20);
        builder.AddAttribute(21, "ChildContent", (RenderFragment)(layout =>
        {
            layout.OpenComponent<RadzenHeader>(22);
            layout.AddAttribute(23, "ChildContent", (RenderFragment)(header => BuildHeaderRow(header, homeItemStyle, memberItemStyle)));
            layout.CloseComponent();

            layout.OpenComponent<RadzenBody>(24);
            // The method group converts directly to RenderFragment because BuildBody takes only
            // the builder.
            layout.AddAttribute(25, "ChildContent", (RenderFragment)BuildBody);
            layout.CloseComponent();

            layout.OpenComponent<RadzenFooter>(26);
            layout.AddAttribute(27, "ChildContent", (RenderFragment)(footer => BuildFooter(footer, showVersion)));
            layout.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds the dark red menu bar. On xs and sm screens its two columns take 2 and 10 of the 12
    /// grid units, and from md up they take 6 and 6.
    /// </summary>
    private void BuildHeaderRow(RenderTreeBuilder builder, string homeItemStyle, string memberItemStyle)
    {
        builder.OpenComponent<RadzenRow>(0);
        builder.AddComponentParameter(1, "JustifyContent", JustifyContent.Start);
        builder.AddComponentParameter(2, "AlignItems", AlignItems.Center);
        builder.AddComponentParameter(3, "Gap", "0");
        builder.AddComponentParameter(4, "Class", "rz-px-4");
        builder.AddComponentParameter(5, "Style", "height: 100%; background-color: #a10607");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(row =>
        {
            row.OpenComponent<RadzenColumn>(7);
            row.AddComponentParameter(8, "SizeXS", 2);
            row.AddComponentParameter(9, "SizeSM", 2);
            row.AddComponentParameter(10, "SizeMD", 6);
            row.AddComponentParameter(11, "SizeLG", 6);
            row.AddComponentParameter(12, "SizeXL", 6);
            row.AddComponentParameter(13, "SizeXX", 6);
            // This is the fallback width used when no breakpoint-specific size applies. It matches
            // the xs and sm value of 2.
            row.AddComponentParameter(14, "Size", 2);
            row.AddAttribute(15, "ChildContent", (RenderFragment)(column =>
            {
                column.OpenComponent<RadzenStack>(16);
                column.AddComponentParameter(17, "AlignItems", AlignItems.Center);
                column.AddComponentParameter(18, "Orientation", Orientation.Horizontal);
                column.AddComponentParameter(19, "Gap", "1rem");
                column.AddAttribute(20, "ChildContent", (RenderFragment)(stack =>
                {
                    stack.OpenComponent<RadzenMenu>(21);
                    stack.AddComponentParameter(22, "Style", "background-color: #a12b16");
                    // The caller's styles are forwarded here, so only the Home and Member Login
                    // items vary by site.
                    stack.AddAttribute(23, "ChildContent", (RenderFragment)(menu => BuildMenuItems(menu, homeItemStyle, memberItemStyle)));
                    stack.CloseComponent();
                }));
                column.CloseComponent();
            }));
            row.CloseComponent();

            // On xs and sm screens this column takes 10 units, filling the row beside the 2-unit
            // menu column (2 + 10 = 12).
            row.OpenComponent<RadzenColumn>(24);
            row.AddComponentParameter(25, "SizeXS", 10);
            row.AddComponentParameter(26, "SizeSM", 10);
            row.AddComponentParameter(27, "SizeMD", 6);
            row.AddComponentParameter(28, "SizeLG", 6);
            row.AddComponentParameter(29, "SizeXL", 6);
            row.AddComponentParameter(30, "SizeXX", 6);
            row.AddComponentParameter(31, "Size", 8);
            row.AddAttribute(32, "ChildContent", (RenderFragment)(column =>
            {
                column.OpenComponent<RadzenText>(33);
                column.AddComponentParameter(34, "Text", "Membership App");
                // The d-block d-md-none classes show the app name only below the md breakpoint.
                column.AddComponentParameter(35, "class", "d-block d-md-none");
                column.AddComponentParameter(36, "Style", "color: #fff; align-self: center; margin-top: 10px; font-weight: 600");
                column.CloseComponent();
            }));
            row.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Writes four menu items. Home and Member Login take their style from the caller, while
    /// Membership Registration and Staff Login use fixed white text.
    /// </summary>
    private static void BuildMenuItems(RenderTreeBuilder builder, string homeItemStyle, string memberItemStyle)
    {
        builder.OpenComponent<RadzenMenuItem>(0);
        builder.AddComponentParameter(1, "Style", homeItemStyle);
        builder.AddComponentParameter(2, "Text", "Home");
        builder.AddComponentParameter(3, "Path", "/");
        builder.CloseComponent();

        builder.OpenComponent<RadzenMenuItem>(4);
        builder.AddComponentParameter(5, "Style", "color:#fff !important");
        builder.AddComponentParameter(6, "Text", "Membership Registration");
        builder.AddComponentParameter(7, "Path", "EndUserReg/-1");
        builder.CloseComponent();

        builder.OpenComponent<RadzenMenuItem>(8);
        builder.AddComponentParameter(9, "Style", memberItemStyle);
        builder.AddComponentParameter(10, "Text", "Member Login");
        builder.AddComponentParameter(11, "Path", "/gencard");
        builder.CloseComponent();

        builder.OpenComponent<RadzenMenuItem>(12);
        builder.AddComponentParameter(13, "Style", "color:#fff");
        builder.AddComponentParameter(14, "Text", "Staff Login");
        builder.AddComponentParameter(15, "Path", "/login");
        builder.CloseComponent();
    }

    /// <summary>
    /// Wraps Body, the routed page content supplied through LayoutComponentBase, in a row centred
    /// with rz-mx-auto and capped at 1440px wide. Its top and bottom padding grows at larger
    /// breakpoints.
    /// </summary>
    private void BuildBody(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenRow>(0);
        builder.AddComponentParameter(1, "Class", "rz-mx-auto rz-px-4 rz-pt-2 rz-pt-md-4 rz-pt-lg-6 rz-pt-xl-12 rz-pb-2 rz-pb-lg-12");
        builder.AddComponentParameter(2, "Style", "max-width: 1440px;");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(row =>
        {
            row.OpenComponent<RadzenColumn>(4);
            row.AddAttribute(5, "ChildContent", (RenderFragment)(column => column.AddContent(6, Body)));
            row.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildFooter(RenderTreeBuilder builder, bool showVersion)
    {
        builder.OpenComponent<RadzenStack>(0);
        builder.AddComponentParameter(1, "AlignItems", AlignItems.Center);
        builder.AddComponentParameter(2, "Orientation", Orientation.Horizontal);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(stack =>
        {
            if (showVersion)
            {
                stack.OpenComponent<RadzenText>(4);
                stack.AddComponentParameter(5, "Text", AppVersion);
                stack.AddComponentParameter(6, "TextStyle", TextStyle.Caption);
                stack.AddComponentParameter(7, "style", "color: var(--rz-text-disabled-color);");
                stack.AddComponentParameter(8, "TagName", TagName.P);
                stack.AddComponentParameter(9, "TextAlign", TextAlign.Center);
                stack.CloseComponent();
            }

            stack.OpenComponent<RadzenText>(10);
            stack.AddComponentParameter(11, "Text", "Copyright Ⓒ 2024 All Rights Reserved");
            stack.AddComponentParameter(12, "TextStyle", TextStyle.Caption);
            stack.AddComponentParameter(13, "Style", "color: var(--rz-text-disabled-color);");
            stack.AddComponentParameter(14, "TagName", TagName.P);
            stack.AddComponentParameter(15, "TextAlign", TextAlign.Center);
            stack.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
