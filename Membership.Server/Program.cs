/*
 * Sets up and runs the server: four EF Core contexts, ASP.NET Core Identity with cookie sign-in,
 * scoped services, and the Blazor host for the WebAssembly client. Before serving, a startup scope
 * runs DatabaseSetup and makes sure the Staff role exists. It also creates the configured staff
 * login if that user name is not found. Requests pass static files, authentication, authorization
 * and antiforgery before reaching controllers, static assets or Razor components.
 */
using Base.UIService.Http;
using Blazr.RenderState;
using Database.Core.Main;
using Database.Data;
using Database.Data.DbTenant;
using Membership.Server.Components;
using Membership.Service.AadharService;
using Membership.Service.AcMastServices;
using Membership.Service.BillMastServices;
using Membership.Service.CurrentUserServices;
using Membership.Service.FentetorRoleServices;
using Membership.Service.FentetorUserRoleServices;
using Membership.Service.FentetorUserServices;
using Membership.Service.OrderMastServices;
using Membership.Service.PartyMastServices;
using Membership.Service.PartyMastServices.Map;
using Membership.Service.PaymentServices;
using Membership.Service.PlaceMastServices;
using Membership.Service.Services.EmailService;
using Membership.Service.Services.SPService;
using Membership.Service.UnitOfWork;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.FileProviders;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();

// All four contexts read the "Membership" connection string, so they all use the same PostgreSQL
// database.
builder.Services.AddDbContext<AcsampleDbContext>((sp, o) => o.UseNpgsql(sp.GetRequiredService<IConfiguration>().GetConnectionString("Membership")));
builder.Services.AddDbContext<SelsatraTestDbContext>((sp, o) => o.UseNpgsql(sp.GetRequiredService<IConfiguration>().GetConnectionString("Membership")));
builder.Services.AddDbContext<VelvevikDbContext>((sp, o) => o.UseNpgsql(sp.GetRequiredService<IConfiguration>().GetConnectionString("Membership")));
builder.Services.AddDbContext<ApplicationIdentityDbContext>((sp, o) => o.UseNpgsql(sp.GetRequiredService<IConfiguration>().GetConnectionString("Membership")));

// The user id claim is named "id", which CurrentuserController and the UserModel factory below
// read back with FindFirst("id").
builder.Services.AddIdentity<ApplicationUser, ApplicationRole>(o => o.ClaimsIdentity.UserIdClaimType = "id")
    .AddEntityFrameworkStores<ApplicationIdentityDbContext>()
    .AddDefaultTokenProviders();
builder.Services.ConfigureApplicationCookie(o =>
{
    o.LoginPath = "/login";
    o.ReturnUrlParameter = "redirectUrl";
    // Requests under /api, /FentetorUserApi or /FentetorRoleApi get a bare 401, so client code
    // sees a status instead of the login page. Other paths are redirected to /login with the
    // return address in redirectUrl.
    o.Events.OnRedirectToLogin = context =>
    {
        if (context.Request.Path.StartsWithSegments("/api") || context.Request.Path.StartsWithSegments("/FentetorUserApi") || context.Request.Path.StartsWithSegments("/FentetorRoleApi"))
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
        else
            context.Response.Redirect(context.RedirectUri);
        return Task.CompletedTask;
    };
});

builder.Services.AddHttpContextAccessor();
builder.Services.AddScoped<ITenantGetter, TenantGetter>();
// UserModel is built once per scope from the current request's user; with no HttpContext or no
// signed-in user, Id and username are null.
builder.Services.AddScoped(sp =>
{
    var user = sp.GetRequiredService<IHttpContextAccessor>().HttpContext?.User;
    return new UserModel
    {
        Id = user?.FindFirst("id")?.Value,
        username = user?.Identity?.Name,
        SDID = sp.GetRequiredService<ITenantGetter>().sdid,
        Remarks = sp.GetRequiredService<IConfiguration>()["Tenant:Terms"] // the registration form's terms and conditions
    };
});
builder.Services.AddScoped<LoginModel>();
// ExternalHttpClient is a typed client, so its HttpClient comes from IHttpClientFactory.
builder.Services.AddHttpClient<ExternalHttpClient>();

// AutoMapper profiles are picked up from the assembly that holds PartyMastMap.
builder.Services.AddAutoMapper(cfg => { }, typeof(PartyMastMap).Assembly);

builder.Services.AddScoped<IAcMastUnitOfWork, AcMastUnitOfWork>();
builder.Services.AddScoped<IBillMastUnitOfWork, BillMastUnitOfWork>();
builder.Services.AddScoped<IDigiroleUnitOfWork, DigiroleUnitOfWork>();
builder.Services.AddScoped<IDigiuserroleUnitOfWork, DigiuserroleUnitOfWork>();
builder.Services.AddScoped<IFentetorUserUnitOfWork, FentetorUserUnitOfWork>();
builder.Services.AddScoped<IOrderMastUnitOfWork, OrderMastUnitOfWork>();
builder.Services.AddScoped<IPartyMastUnitOfWork, PartyMastUnitOfWork>();
builder.Services.AddScoped<IPlaceMastUnitOfWork, PlaceMastUnitOfWork>();

builder.Services.AddScoped<ISPService, Membership.Service.Services.SPService.SPService>();
builder.Services.AddScoped<IEmailService, Membership.Service.Services.EmailService.EmailService>();
builder.Services.AddScoped<IAadharService, Membership.Service.AadharService.AadharService>();
builder.Services.AddScoped<IAcMastService, AcMastService>();
builder.Services.AddScoped<IBillMastServices, Membership.Service.BillMastServices.BillMastServices>();
builder.Services.AddScoped<IOrderMastService, OrderMastService>();
builder.Services.AddScoped<IPartyMastService, PartyMastService>();
builder.Services.AddScoped<IPaymentServices, Membership.Service.PaymentServices.PaymentServices>();
builder.Services.AddScoped<IPlaceMastService, PlaceMastService>();
builder.Services.AddScoped<IFentetorUserService, FentetorUserService>();
builder.Services.AddScoped<IDigiroleService, DigiroleService>();
builder.Services.AddScoped<IDigiuserroleService, DigiuserroleService>();
builder.Services.AddScoped<ICurrentUserService, CurrentUserService>();

builder.Services.AddControllers();
builder.Services.AddBlazrRenderStateServices();
builder.Services.AddRazorComponents().AddInteractiveWebAssemblyComponents();

var app = builder.Build();

// The managers are scoped services, so a scope is created to resolve them outside any request.
using (var scope = app.Services.CreateScope())
{
    DatabaseSetup.Run(scope.ServiceProvider);

    var roleManager = scope.ServiceProvider.GetRequiredService<RoleManager<ApplicationRole>>();
    if (!await roleManager.RoleExistsAsync("Staff"))
        await roleManager.CreateAsync(new ApplicationRole { Name = "Staff" });

    var userManager = scope.ServiceProvider.GetRequiredService<UserManager<ApplicationUser>>();
    // The configured value serves as both user name and email; because it is looked up first,
    // later starts skip creation once the user exists.
    var staffName = app.Configuration["StaffLogin:UserName"];
    if (await userManager.FindByNameAsync(staffName) == null)
    {
        var staff = new ApplicationUser { UserName = staffName, Email = staffName, Name = "Staff", EmailConfirmed = true };
        var created = await userManager.CreateAsync(staff, app.Configuration["StaffLogin:Password"]);
        // A rejected staff login, such as a password breaking Identity's rules, stops startup with
        // Identity's messages.
        if (!created.Succeeded)
            throw new InvalidOperationException("StaffLogin: " + string.Join(", ", created.Errors.Select(e => e.Description)));
        await userManager.AddToRoleAsync(staff, "Staff");
    }
}

// Files under ../stubs/razorpay-checkout, relative to the content root, are served at
// /razorpay-checkout.
app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(Path.GetFullPath(Path.Combine(app.Environment.ContentRootPath, "../stubs/razorpay-checkout"))),
    RequestPath = "/razorpay-checkout"
});
// Authentication must run before authorization, so the cookie user is known when [Authorize] is
// checked.
app.UseAuthentication();
app.UseAuthorization();
app.UseAntiforgery();

app.MapControllers();
app.MapStaticAssets();
// The assembly holding the client's Routes is added, so its routable components are found too.
app.MapRazorComponents<App>()
    .AddInteractiveWebAssemblyRenderMode()
    .AddAdditionalAssemblies(typeof(Membership.Client.Routes).Assembly);

app.Run();

public partial class Program { }
