/*
 * Login layout that anonymous users may reach. On initialization it records the running assembly
 * version and loads a string list from UIServices. It keeps the first entry as Sdid only when the
 * list has at least two entries. IsReadyToLoad turns true only after that load finishes, so markup
 * gated on it waits for the data.
 */
using Membership.Client.Services;
using Membership.ViewModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Identity;
using Microsoft.JSInterop;
using Radzen;
using System.Reflection;

namespace Membership.Client.Shared.LoginLayout
{
    [AllowAnonymous]
    public partial class LoginLayout : LayoutComponentBase
    {
        
        /// <summary>
        /// Stays null unless Load finds two or more entries.
        /// </summary>
        string? Sdid;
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
        protected List<string> DataList { get; set; }
        [Inject]
        protected SecurityService Security { get; set; }
        [Inject]
        protected UIServices UIServices { get; set; }
        private string AppVersion { get; set; }
        protected bool IsReadyToLoad { get; set; }

        protected override async Task OnInitializedAsync()
        {
            

                AppVersion = typeof(Program).Assembly.GetName().Version.ToString();
            await Load();
            // Set after the awaited load, so anything gated on this flag sees DataList already
            // fetched.
            IsReadyToLoad = true;
          
        }
        async Task Load()
        {
            DataList = await UIServices.GetSdid();
            // A null list or one with fewer than two entries leaves Sdid unset.
            if (DataList != null && DataList.Count >= 2)
            {
                
                Sdid = DataList[0];

            }
        }
    }
}
