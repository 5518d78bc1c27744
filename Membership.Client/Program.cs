/*
 * Registers the WebAssembly client's services and starts it. The named "Membership.Server"
 * HttpClient points at the host's base address, and MyHttpClient and the UI services are scoped.
 * Authorization reads the user from ApplicationAuthenticationStateProvider.
 */
using Base.UIService.Http;
using Blazored.LocalStorage;
using Blazr.RenderState;
using Membership.Client;
using Membership.Client.Services;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Radzen;

var builder = WebAssemblyHostBuilder.CreateDefault(args);

builder.Services.AddRadzenComponents();
builder.Services.AddBlazoredLocalStorage();
builder.Services.AddBlazrRenderStateServices();

builder.Services.AddHttpClient("Membership.Server", client => client.BaseAddress = new Uri(builder.HostEnvironment.BaseAddress));
// Code that injects a plain HttpClient gets one built from the same named configuration.
builder.Services.AddScoped(sp => sp.GetRequiredService<IHttpClientFactory>().CreateClient("Membership.Server"));
builder.Services.AddScoped<MyHttpClient>();
builder.Services.AddScoped<UIServices>();
builder.Services.AddScoped<StaffUIService>();
builder.Services.AddScoped<SecurityService>();

builder.Services.AddAuthorizationCore();
builder.Services.AddScoped<AuthenticationStateProvider, ApplicationAuthenticationStateProvider>();

await builder.Build().RunAsync();
