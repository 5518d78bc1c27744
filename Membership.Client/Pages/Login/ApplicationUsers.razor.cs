/*
 * Blazor page that lists application users in a Radzen data grid, links to a staff registration
 * form and deletes users after a confirmation dialog. The users field is filled from
 * SecurityService.GetUsers when the page initializes, and again after the add click and after a
 * confirmed delete. BuildRenderTree reads users, errorVisible and error on every render, so each
 * handler only has to update those fields. Exceptions raised while deleting are caught and shown
 * in a danger alert above the grid instead of propagating.
 */
using System.Security.Claims;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using Database.Core.Main;

using Microsoft.JSInterop;

using Radzen;
using Radzen.Blazor;

namespace Membership.Client.Pages.Login;

/// <summary>
/// Both routes lead to this one component, and [Authorize] means only authenticated users can open
/// either path.
/// </summary>
[Route("/application-users")]
[Route("/Staff-List")]
[Authorize()]
[Layout(typeof(Shared.MainLayout.MainLayout))]
public class ApplicationUsers : ComponentBase
{
    /// <summary>
    /// Stays null until OnInitializedAsync finishes loading, so the first render can pass null as
    /// the grid's Data and show an empty grid.
    /// </summary>
    protected IEnumerable<ApplicationUser>? users;
    /// <summary>
    /// Assigned by the reference capture in BuildRenderTree once the grid component exists, so it
    /// is null before the first render.
    /// </summary>
    protected RadzenDataGrid<ApplicationUser>? grid0;
    /// <summary>
    /// Holds the message of the last exception caught in DeleteClick, which is rendered as the
    /// alert's body.
    /// </summary>
    protected string? error;
    /// <summary>
    /// Controls the alert's Visible attribute, and is set to true together with error in
    /// DeleteClick's catch block.
    /// </summary>
    protected bool errorVisible;

    [Inject]
    protected IJSRuntime JSRuntime { get; set; } = default!;

    [Inject]
    protected NavigationManager NavigationManager { get; set; } = default!;

    [Inject]
    protected DialogService DialogService { get; set; } = default!;

    [Inject]
    protected TooltipService TooltipService { get; set; } = default!;

    [Inject]
    protected ContextMenuService ContextMenuService { get; set; } = default!;

    [Inject]
    protected NotificationService NotificationService { get; set; } = default!;

    [Inject]
    protected SecurityService Security { get; set; } = default!;

    protected override async Task OnInitializedAsync()
    {
        // The component can render before this await completes, and Blazor re-renders after it
        // finishes so the grid shows the loaded list.
        users = await Security.GetUsers();
    }

    protected async Task AddClick()
    {
        // Passes the literal route segment -1 to the registration page, then reloads the user list
        // once NavigateTo returns.
        NavigationManager.NavigateTo("staffreg/-1");
        users = await Security.GetUsers();
    }

    protected async Task RowSelect(ApplicationUser user)
    {
        users = await Security.GetUsers();
    }
    protected async Task DeleteClick(ApplicationUser user)
    {
        try
        {
            // Confirm returns a nullable bool, so comparing with true treats a dialog closed
            // without a choice (null) the same as a refusal.
            if (await DialogService.Confirm("Are you sure you want to delete this user?", "Confirm") == true)
            {
                // A null Id is passed as an empty string, leaving that case to SecurityService.
                await Security.DeleteUser(user.Id ?? "");

                // Reloads the list so the grid no longer shows the deleted user; if the delete
                // throws, this line is skipped and the old list stays.
                users = await Security.GetUsers();
            }
        }
        catch (Exception ex)
        {
            // The catch also covers a failing confirm dialog or reload, and in each case the
            // exception message is shown under the "Cannot delete user" title.
            errorVisible = true;
            error = ex.Message;
        }
    }

    /// <summary>
    /// Builds the markup by hand, and each sequence number must stay a fixed literal so the diff
    /// algorithm can match frames between renders; every nested RenderFragment uses its own
    /// builder, which is why the buttons and cells start again at 0.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Users")));
        builder.CloseComponent();

        builder.OpenComponent<RadzenStack>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(stack =>
        {
            stack.OpenComponent<RadzenRow>(6);
            stack.AddAttribute(7, "AlignItems", AlignItems.Center);
            stack.AddAttribute(8, "ChildContent", (RenderFragment)(headerRow =>
            {
                headerRow.OpenComponent<RadzenColumn>(9);
                headerRow.AddAttribute(10, "Size", 12);
                headerRow.AddAttribute(11, "SizeMD", 6);
                headerRow.AddAttribute(12, "ChildContent", (RenderFragment)(column =>
                {
                    column.OpenComponent<RadzenText>(13);
                    column.AddAttribute(14, "Text", "Users");
                    column.AddAttribute(15, "TextStyle", TextStyle.H3);
                    column.AddAttribute(16, "TagName", TagName.H1);
                    column.AddAttribute(17, "style", "margin: 0");
                    column.CloseComponent();
                }));
                headerRow.CloseComponent();

                headerRow.OpenComponent<RadzenColumn>(19);
                headerRow.AddAttribute(20, "Size", 12);
                headerRow.AddAttribute(21, "SizeMD", 6);
                headerRow.AddAttribute(22, "ChildContent", (RenderFragment)(column =>
                {
                    column.OpenComponent<RadzenStack>(23);
                    column.AddAttribute(24, "Orientation", Orientation.Horizontal);
                    column.AddAttribute(25, "AlignItems", AlignItems.Center);
                    column.AddAttribute(26, "JustifyContent", JustifyContent.End);
                    column.AddAttribute(27, "Gap", "0.5rem");
                    column.AddAttribute(28, "ChildContent", (RenderFragment)(buttons =>
                    {
                        buttons.OpenComponent<RadzenButton>(0);
                        buttons.AddAttribute(1, "Icon", "add_circle_outline");
                        buttons.AddAttribute(2, "Text", "Add");
                        // Creating the callback with this as receiver makes the component
                        // re-render after AddClick completes.
                        buttons.AddAttribute(3, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, AddClick));
                        buttons.CloseComponent();
                    }));
                    column.CloseComponent();
                }));
                headerRow.CloseComponent();
            }));
            stack.CloseComponent();

            stack.OpenComponent<RadzenRow>(29);
            stack.AddAttribute(30, "ChildContent", (RenderFragment)(gridRow =>
            {
                gridRow.OpenComponent<RadzenColumn>(31);
                gridRow.AddAttribute(32, "SizeMD", 12);
                gridRow.AddAttribute(33, "ChildContent", (RenderFragment)(column =>
                {
                    column.OpenComponent<RadzenAlert>(34);
                    column.AddAttribute(35, "Size", AlertSize.Large);
                    column.AddAttribute(36, "Shade", Shade.Light);
                    column.AddAttribute(37, "AlertStyle", AlertStyle.Danger);
                    column.AddAttribute(38, "Variant", Variant.Flat);
                    column.AddAttribute(39, "Title", "Cannot delete user");
                    column.AddAttribute(40, "Visible", errorVisible);
                    column.AddAttribute(41, "ChildContent", (RenderFragment)(alert => alert.AddContent(42, error)));
                    column.CloseComponent();

                    column.OpenComponent<RadzenDataGrid<ApplicationUser>>(44);
                    column.AddAttribute(45, "AllowFiltering", true);
                    column.AddAttribute(46, "AllowPaging", true);
                    column.AddAttribute(47, "ShowPagingSummary", true);
                    // The options offered in the grid's page-size selector.
                    column.AddAttribute(48, "PageSizeOptions", new int[] { 5, 10, 20, 30 });
                    column.AddAttribute(49, "AllowSorting", true);
                    column.AddAttribute(50, "Data", users);
                    column.AddAttribute(51, "Columns", (RenderFragment)(columns =>
                    {
                        columns.OpenComponent<RadzenDataGridColumn<ApplicationUser>>(52);
                        columns.AddAttribute(53, "Property", "UserName");
                        columns.AddAttribute(54, "Title", "User Name");
                        columns.CloseComponent();

                        columns.OpenComponent<RadzenDataGridColumn<ApplicationUser>>(56);
                        columns.AddAttribute(57, "Property", "Email");
                        columns.AddAttribute(58, "Title", "Email");
                        columns.CloseComponent();

                        columns.OpenComponent<RadzenDataGridColumn<ApplicationUser>>(60);
                        columns.AddAttribute(61, "Width", "70px");
                        columns.AddAttribute(62, "Sortable", false);
                        columns.AddAttribute(63, "Filterable", false);
                        // The template is called once per row, and its closure captures that row's
                        // user, so each delete button deletes its own row.
                        columns.AddAttribute(64, "Template", (RenderFragment<ApplicationUser>)(user => cell =>
                        {
                            cell.OpenComponent<RadzenButton>(0);
                            cell.AddAttribute(1, "ButtonStyle", ButtonStyle.Danger);
                            cell.AddAttribute(2, "Icon", "close");
                            cell.AddAttribute(3, "Size", ButtonSize.Small);
                            cell.AddAttribute(4, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteClick(user)));
                            cell.CloseComponent();
                        }));
                        columns.CloseComponent();
                    }));
                    // Placed after all of the grid's attributes because the builder accepts
                    // attributes only directly after the component frame opens.
                    column.AddComponentReferenceCapture(59, value => grid0 = (RadzenDataGrid<ApplicationUser>)value);
                    column.CloseComponent();
                }));
                gridRow.CloseComponent();
            }));
            stack.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
