/*
 * Dialog body that hands image cropping to a JavaScript Crop.image routine and returns the cropped
 * data to whoever opened the Radzen dialog.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Membership.ViewModel.Models;
using Radzen.Blazor;
using Microsoft.JSInterop;
using Radzen;
using Membership.Client.Services;

namespace Membership.Client.Shared.Components
{
    public partial class CropImage : ComponentBase
    {
        [Inject]
        private DialogService DialogService { get; set; }
        [Parameter]
        public string Img { get; set; } = null;

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // The object reference lets the script call GetImage back once cropping finishes.
            await JSRuntime.InvokeVoidAsync("Crop.image", DotNetObjectReference.Create(this));
        }
        protected async Task CancelBtnClick()
        {
            // Closing with the incoming Img gives the opener back its original image, unchanged.
            DialogService.Close(Img);
        }
        public string img = "";

        [JSInvokable]
        public void GetImage(string data)
        {
            img = data;

            DialogService.Close(img);
        }
    }
}
