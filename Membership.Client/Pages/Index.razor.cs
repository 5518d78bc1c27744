/*
 * Public landing page at the site root, open to anonymous users. On initialization it loads a
 * string list from UIServices.GetSdid, keeps its first entry as Sdid only when the list has at
 * least two entries, and then sets IsReadyToLoad. Button handlers navigate either to end-user
 * registration with Id "-1" or to card generation.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Metadata.Ecma335;
using System.Text.Json;
using System.Threading.Tasks;
using Blazored.LocalStorage;
using Membership.Client.Services;
using Membership.Client.Shared.PublicLayout;
using Membership.Shared.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Radzen;

namespace Membership.Client.Pages
{
    [AllowAnonymous]
    [Layout(typeof(PublicLayout))]
    [Route("/")]
    public partial class Index: BaseComponent
    {
        [Inject] protected IJSRuntime JSRuntime { get; set; }
        [Inject] protected NavigationManager NavigationManager { get; set; }
        [Inject] protected DialogService DialogService { get; set; }
        [Inject] protected TooltipService TooltipService { get; set; }
        [Inject] protected ContextMenuService ContextMenuService { get; set; }
        [Inject] protected NotificationService NotificationService { get; set; }
        [Inject] protected NavigationManager UriHelper { get; set; }
        protected bool IsReadyToLoad { get; set; }
        [Inject] protected UIServices UIServices { get; set; }
        public List<string> DataList { get; private set; }

        private String imageSrc;
        private String Sdid;
        protected async Task OnClick()
        {

            // Id is assigned before the route is built, so this handler always navigates to
            // EndUserReg/-1.
            Id = "-1";
            UriHelper.NavigateTo($"EndUserReg/{Id}");
        }
        protected override async Task OnInitializedAsync()
        {
            Console.WriteLine("Index Before loading : SDID" + Sdid);

            await Load();
            Console.WriteLine("Index After loading : SDID" + Sdid);
            // Set only after Load finishes; if GetSdid throws, the flag stays false.
            IsReadyToLoad = true;
        }

        private async Task PrintComponent()
        {
            // Hands the selector "#mem" to the browser-side printComponent function through JS
            // interop.
            await JSRuntime.InvokeVoidAsync("printComponent", "#mem");
        }
        protected async Task OnGenCardClick()
        {
            UriHelper.NavigateTo($"gencard");
        }
        private async Task Load()
        {
            DataList = await UIServices.GetSdid();
            // With fewer than two entries, such as a one-item list, Sdid stays null.
            if (DataList.Count >= 2)
            {
                Sdid = DataList[0];
            }
        }
    }
}
