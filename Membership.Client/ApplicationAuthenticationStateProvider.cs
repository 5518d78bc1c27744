/*
 * Turns the server's authentication answer, fetched through SecurityService, into the
 * ClaimsPrincipal that Blazor authorization reads. When the HTTP request fails, it falls back to
 * an anonymous identity. Every call passes the result to SecurityService.InitializeAsync before
 * returning it.
 */
using System.Security.Claims;
using Database.Core.Main;
using Microsoft.AspNetCore.Components.Authorization;

namespace Membership.Client;

// Feeds the signed-in user (Account/CurrentUser, through SecurityService) to AuthorizeView / AuthorizeRouteView.
public class ApplicationAuthenticationStateProvider : AuthenticationStateProvider
{
    private readonly SecurityService securityService;
    private ApplicationAuthenticationState authenticationState;

    public ApplicationAuthenticationStateProvider(SecurityService securityService)
    {
        this.securityService = securityService;
    }

    public override async Task<AuthenticationState> GetAuthenticationStateAsync()
    {
        var identity = new ClaimsIdentity();

        try
        {
            // Only a successful answer is kept; after an HttpRequestException the field stays
            // null, so the next call asks the server again.
            authenticationState ??= await securityService.GetAuthenticationStateAsync();

            if (authenticationState.IsAuthenticated)
            {
                identity = new ClaimsIdentity(authenticationState.Claims.Select(c => new Claim(c.Type, c.Value)), "Membership.Server");
            }
        }
        catch (HttpRequestException)
        {
        }

        var result = new AuthenticationState(new ClaimsPrincipal(identity));

        await securityService.InitializeAsync(result);

        return result;
    }
}
