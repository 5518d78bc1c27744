/*
 * Client-side gateway for identity and membership. It keeps the signed-in ClaimsPrincipal and the
 * matching ApplicationUser record, and it sends HTTP calls for roles, users and account actions.
 * InitializeAsync must run with the current authentication state before IsInRole or
 * IsAuthenticated give meaningful answers; until then both report an anonymous user. Role and user
 * calls go to OData-style endpoints under api/FentetorUser/. Password, registration and
 * current-user calls post to Account/ paths at the site root, while Login and Logout use full-page
 * navigation.
 */
using Membership.Client.Shared.MainLayout;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Database.Core.Main;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Http;
using Microsoft.JSInterop;
using Radzen;

namespace Membership.Client;

public class SecurityService
{
    private readonly HttpClient httpClient;
    private readonly Uri baseUri;
    private readonly NavigationManager navigationManager;

    public ClaimsPrincipal? Principal { get; private set; }
    /// <summary>
    /// Starts as a placeholder named User so the UI can bind before InitializeAsync loads the real
    /// record; it becomes null if that lookup returns 404.
    /// </summary>
    public ApplicationUser? User { get; private set; } = new ApplicationUser()
    { Name = "User"
    };

    public SecurityService(NavigationManager navigationManager, IHttpClientFactory factory)
    {
        // The trailing slash matters: new Uri(baseUri, "ApplicationRoles") then appends to
        // api/FentetorUser/ instead of replacing its last segment.
        this.baseUri = new Uri($"{navigationManager.BaseUri}api/FentetorUser/");
        this.httpClient = factory.CreateClient("Membership.Server");
        this.navigationManager = navigationManager;
    }

    /// <summary>
    /// Checks run in order. Everybody matches even anonymous users, Authenticated matches any
    /// signed-in user, and otherwise at least one listed role must be held. An empty array returns
    /// false.
    /// </summary>
    public bool IsInRole(params string[] roles)
    {
        if (roles.Contains("Everybody"))
            return true;

        if (!IsAuthenticated())
            return false;

        if (roles.Contains("Authenticated"))
            return true;

        return roles.Any(role => Principal!.IsInRole(role));
    }

    /// <summary>
    /// False while no principal has been set by InitializeAsync.
    /// </summary>
    public bool IsAuthenticated() => Principal?.Identity!.IsAuthenticated ?? false;

    public async Task<bool> InitializeAsync(AuthenticationState? result)
    {
        // result must not be null here; the principal is replaced on every call.
        Principal = result!.User;

        var id = Principal.Claims.FirstOrDefault(i => i.Type == "id")?.Value;

        // The user record is fetched again only when the id claim differs from the cached User,
        // for example after switching accounts. Without an id claim the previous User is kept.
        if (id != null && User?.Id != id)
            User = await GetUserById(id);

        return this.IsAuthenticated();
    }

    public async Task<ApplicationAuthenticationState> GetAuthenticationStateAsync()
    {
        var uri = new Uri($"{this.navigationManager.BaseUri}Account/CurrentUser");
        // Posts to Account/CurrentUser at the site root rather than under the API base, then reads
        // the body with the ReadAsync extension.
        return await (await httpClient.SendAsync(new HttpRequestMessage(HttpMethod.Post, uri)))
            .ReadAsync<ApplicationAuthenticationState>();
    }

    public  void Logout()
        => this.navigationManager.NavigateTo("Account/Logout", true);

    public void Login()
        => this.navigationManager.NavigateTo("Login", true);

    public async Task<IEnumerable<ApplicationRole>?> GetRoles()
    {
        var uri = new Uri(baseUri, "ApplicationRoles");
        // GetODataUri is called with no filter, paging or ordering arguments, and only the Value
        // list of the OData result is returned.
        return (await (await httpClient.GetAsync(uri.GetODataUri())).ReadAsync<ODataServiceResult<ApplicationRole>>()).Value;
    }

    public async Task<ApplicationRole?> CreateRole(ApplicationRole role)
    {
        var uri = new Uri(baseUri, "ApplicationRoles");
        var content = new StringContent(ODataJsonSerializer.Serialize(role), Encoding.UTF8, "application/json");
        return await (await httpClient.PostAsync(uri, content)).ReadAsync<ApplicationRole>();
    }

    public async Task<HttpResponseMessage> DeleteRole(string id)
    {
        // OData key syntax: id abc becomes ApplicationRoles('abc'). The raw response is returned,
        // so callers must check the status themselves.
        var uri = new Uri(baseUri, $"ApplicationRoles('{id}')");
        return await httpClient.DeleteAsync(uri);
    }

    public async Task<IEnumerable<ApplicationUser>?> GetUsers()
    {
        // Users are read from GetUserGrid, while create, update and delete address
        // ApplicationUsers.
        var uri = new Uri(baseUri, "GetUserGrid");
        return (await (await httpClient.GetAsync(uri.GetODataUri())).ReadAsync<ODataServiceResult<ApplicationUser>>()).Value;
    }



    public async Task<ApplicationUser?> CreateUser(ApplicationUser user)
    {
        var uri = new Uri(baseUri, "ApplicationUsers");
        var content = new StringContent(JsonSerializer.Serialize(user), Encoding.UTF8, "application/json");
        return await (await httpClient.PostAsync(uri, content)).ReadAsync<ApplicationUser>();
    }



    public async Task<HttpResponseMessage> DeleteUser(string id)
    {
        var uri = new Uri(baseUri, $"ApplicationUsers('{id}')");
        return await httpClient.DeleteAsync(uri);
    }

    public async Task<ApplicationUser?> GetUserById(string id)
    {
        var uri = new Uri(this.baseUri, $"GetFentetorUser/{id}");
        var httpResponseResult = await httpClient.GetAsync(uri);

        // A 404 means no such user and yields null; any other status is passed on to ReadAsync.
        if (httpResponseResult.StatusCode == HttpStatusCode.NotFound)
            return null;

        return await httpResponseResult.ReadAsync<ApplicationUser>();
    }

    public async Task<ApplicationUser?> UpdateUser(string id, ApplicationUser user)
    {
        var uri = new Uri(baseUri, $"ApplicationUsers('{id}')");
        // PATCH sends the whole serialized user for the record keyed by id, in the same ('id')
        // form as DeleteUser.
        var request = new HttpRequestMessage(HttpMethod.Patch, uri)
        {
            Content = new StringContent(JsonSerializer.Serialize(user), Encoding.UTF8, "application/json")
        };
        return await (await httpClient.SendAsync(request)).ReadAsync<ApplicationUser>();
    }

    public async Task ChangePassword(string oldPassword, string newPassword)
    {
        var uri = new Uri($"{this.navigationManager.BaseUri}Account/ChangePassword");
        // Account calls post form fields, not JSON. A non-success status throws
        // ApplicationException with the response body as its message.
        var content = new FormUrlEncodedContent(new Dictionary<string, string> { { "oldPassword", oldPassword }, { "newPassword", newPassword } });
        var response = await httpClient.PostAsync(uri, content);

        if (!response.IsSuccessStatusCode)
            throw new ApplicationException(await response.Content.ReadAsStringAsync());
    }

    public async Task Register(string userName, string password)
    {
        var uri = new Uri($"{this.navigationManager.BaseUri}Account/Register");
        var content = new FormUrlEncodedContent(new Dictionary<string, string> { { "userName", userName }, { "password", password } });
        var response = await httpClient.PostAsync(uri, content);

        if (!response.IsSuccessStatusCode)
            throw new ApplicationException(await response.Content.ReadAsStringAsync());
    }

    public async Task ResetPassword(string userName)
    {
        var uri = new Uri($"{this.navigationManager.BaseUri}Account/ResetPassword");
        // Only the user name is sent, and a failure surfaces the same way as ChangePassword and
        // Register.
        var content = new FormUrlEncodedContent(new Dictionary<string, string> { { "userName", userName } });
        var response = await httpClient.PostAsync(uri, content);

        if (!response.IsSuccessStatusCode)
            throw new ApplicationException(await response.Content.ReadAsStringAsync());
    }
}
