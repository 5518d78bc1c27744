/*
 * Client-side wrapper that turns staff user operations into HTTP requests against the server's
 * user and role endpoints and returns the deserialized results to Blazor pages. Each method makes
 * one request through the injected MyHttpClient. Only the grid query builds an absolute address,
 * from NavigationManager's base URI plus Radzen grid arguments. No state is kept between calls
 * beyond the injected services.
 */
using Database.Core.Main;
using System.Web;
using Membership.Shared.Service.Filter;
using Membership.ViewModel;
using Microsoft.AspNetCore.Components;
using Membership.ViewModel.Models;
using Base.UIService.Http;
using Base.ViewModel.Entry;
using Radzen;
using System.Net.Http;

namespace Membership.Client.Services
{
    public class StaffUIService
    {
        private readonly MyHttpClient httpClient;
        private readonly NavigationManager NavigationManager;
        private readonly HttpClient http;
        public StaffUIService(MyHttpClient httpClient, HttpClient http, NavigationManager NavigationManager)
        {
            this.httpClient = httpClient;
            this.NavigationManager = NavigationManager;
            this.http = http;
        }

        public async Task<EntryResponse> AddFentetorUser(FentetorUserModel fentetorUserModel)
        {
            return await httpClient.Post<EntryResponse, FentetorUserModel>("FentetorUserApi/FentetorUser/AddFentetorUser", fentetorUserModel);
        }
        public async Task<DataResult<FentetorUserGrid>> GetUserGrid(LoadDataArgs args)
        {
            // GridService.GetUri folds Radzen's filter, top, skip and order-by values into the
            // query string, and the request uses the resulting absolute string.
            var uri = Membership.Shared.Service.Filter.GridService.GetUri(NavigationManager.BaseUri + "FentetorUserApi/FentetorUser/GetUserGrid", args.Filter, args.Top, args.Skip, args.OrderBy, null, null);

            return await httpClient.Get<DataResult<FentetorUserGrid>>(uri.OriginalString);
        }

        public async Task<FentetorUserModel> GetFentetorUserById(string Id)
        {

            return await httpClient.Get<FentetorUserModel>($"FentetorUserApi/FentetorUser/GetFentetorUserById/" + Id);
        }

        public async Task<IEnumerable<RoleTypeOptionsModel>> GetFentetorUserRoles()
        {
            return await httpClient.Get<RoleTypeOptionsModel[]>($"FentetorRoleApi/FentetorRole/GetDigirolesByDomainroleidForOptions");
        }
       
        /// <summary>
        /// Each value is escaped so characters such as &amp; or = cannot split the query. Any
        /// exception, from the network or from reading the response, yields false, so callers see a
        /// failed request the same as a rejected signature.
        /// </summary>
        public async Task<bool> VerifyPaymentSignature(string orderId, string paymentId, string signature)
        {
            try
            {
                return await httpClient.Get<bool>($"api/FentetorUser/GetPaymtSecret?orderId={Uri.EscapeDataString(orderId)}&paymentId={Uri.EscapeDataString(paymentId)}&signature={Uri.EscapeDataString(signature)}");
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
