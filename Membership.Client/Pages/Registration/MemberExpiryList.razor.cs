/*
 * Blazor page that shows member rows in a Radzen data grid, loaded one request at a time through
 * UIServices. On initialization it fetches a list of strings and keeps the first one as Sdid, but
 * only when at least two come back. Each grid load sends the grid's paging and filter arguments, a
 * From/To date range and a message string to GetMemExpiryList. It then stores the returned rows
 * and count, or reports the failure in a popup or a notification. Changing the dates reloads the
 * grid, so the next request carries the new range.
 */
using Base.ViewModel.Entry;
using Membership.Client.Services;
using Membership.ViewModel;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Membership.Shared.Components;
using Membership.Shared.Form;

namespace Membership.Client.Pages.Registration;

/// <summary>
/// MemberExpiryList
/// </summary>
[Layout(typeof(Client.Shared.MainLayout.MainLayout))]
[Route("/MemExpiryList")]
public partial class MemberExpiryList:BaseComponent
{
    /// <summary>
    /// MemberExpiryList default JSRuntime
    /// </summary>
    [Inject] protected IJSRuntime JSRuntime { get; set; } = null!;

    /// <summary>
    /// MemberExpiryList default UriHelper
    /// </summary>
    [Inject] protected NavigationManager UriHelper { get; set; } = null!;

    /// <summary>
    /// MemberExpiryList default DialogService
    /// </summary>
    [Inject] protected DialogService DialogService { get; set; } = null!;

    /// <summary>
    /// MemberExpiryList default TooltipService
    /// </summary>
    [Inject] protected TooltipService TooltipService { get; set; } = null!;

    /// <summary>
    /// MemberExpiryList default ContextMenuService
    /// </summary>
    [Inject] protected ContextMenuService ContextMenuService { get; set; } = null!;

    /// <summary>
    /// MemberExpiryList default NotificationService
    /// </summary>
    [Inject] protected NotificationService NotificationService { get; set; } = null!;

    /// <summary>
    /// UI Services to handle the action
    /// </summary>
    [Inject] protected UIServices UIServices { get; set; } = null!;

    /// <summary>
    /// Set only when GetSdid returns two or more entries; otherwise it stays null.
    /// </summary>
    private string Sdid;

    /// <summary>
    /// Rows from the last valid response; a failed load leaves the previous rows in place.
    /// </summary>
    protected IEnumerable<MemListGrid> MemberListGrid { get; set; } = null!;

    /// <summary>
    /// OnDateChanged calls Reload on this grid, which runs MemListGridLoadData again.
    /// </summary>
    protected RadzenDataGrid<MemListGrid> radzenDataGrid;

    protected int MemberCount { get; set; }

    /// <summary>
    /// When non-empty, this replaces whatever filter expression the grid put into args.
    /// </summary>
    protected string SearchFilter { get; set; }

    public List<string> DataList { get; private set; }

    protected override async Task OnInitializedAsync()
    {
        DataList = await UIServices.GetSdid();
        // With only one entry returned, Sdid is not set even though a value exists.
        if (DataList.Count>=2) {
            Sdid = DataList[0];
        }

        
    }
    /// <summary>
    /// Reloading re-reads FromDt and ToDt, so the grid reflects the newly chosen range.
    /// </summary>
    private async Task OnDateChanged()
    {
        await radzenDataGrid.Reload();
    }

    protected async Task MemListGridLoadData(LoadDataArgs args)
    {
        try
        {
            if (!string.IsNullOrEmpty(SearchFilter))
            {
                args.Filter = SearchFilter;
            }

            // Call API
            var response = await UIServices.GetMemExpiryList(args,FromDt,ToDt,Message);

            // Check if the response is valid
            if (response.IsValid)
            {
                // Process the result
                MemberListGrid = response.Value;
                // Count comes from the response itself and is not recalculated from the rows in
                // Value.
                MemberCount = response.Count;
            }
            else
            {
                // Handle the invalid response
                await this.DialogService.OpenAsync<ErrorPopup>("Sorry... There Is Error while Loading Data",
                    new Dictionary<string, object> { { "Errors", response.ErrorModel } });
            }
        }
        catch (Exception ex)
        {
            // Handle exception and notify the user
            NotificationService.Notify(new NotificationMessage
            {
                Severity = NotificationSeverity.Error,
                Summary = "Error",
                Detail = ex.Message ?? String.Empty
            });
        }
    }




   


    /// <summary>
    /// Both bounds start at today's local date, so the first load asks for a single-day range.
    /// </summary>
    DateOnly FromDt = DateOnly.FromDateTime(DateTime.Now);
    DateOnly ToDt = DateOnly.FromDateTime(DateTime.Now);  
    /// <summary>
    /// Sent unchanged with every load request.
    /// </summary>
    string Message = string.Empty;
   
}
