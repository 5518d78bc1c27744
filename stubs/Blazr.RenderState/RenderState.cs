// Stand-in for the Blazr.RenderState package, which is not served here.
// It keeps the one member the client reads (IsPreRender) and one registration
// call that both the server and the WebAssembly client make.
using Microsoft.Extensions.DependencyInjection;

namespace Blazr.RenderState
{
    public interface IBlazrRenderStateService
    {
        // True while the server prerenders the page; false once the component runs in the browser.
        bool IsPreRender { get; }
    }

    public class BlazrRenderStateService : IBlazrRenderStateService
    {
        public bool IsPreRender => !OperatingSystem.IsBrowser();
    }

    public static class BlazrRenderStateExtensions
    {
        public static IServiceCollection AddBlazrRenderStateServices(this IServiceCollection services)
        {
            services.AddScoped<IBlazrRenderStateService, BlazrRenderStateService>();
            return services;
        }
    }
}
