/*
 * Component at route /reg that uses MainLayout but declares no members or render logic of its own,
 * so it adds no content to the page.
 */
using System.Security.Claims;
using Blazored;
using Blazored.LocalStorage;

using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

using Radzen;
using Radzen.Blazor;

namespace Membership.Client.Pages.Registration;

[Route("/reg")]
[Layout(typeof(Shared.MainLayout.MainLayout))]
public class UserRegistration : ComponentBase
{
}
