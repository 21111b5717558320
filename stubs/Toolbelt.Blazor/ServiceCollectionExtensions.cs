// Stand-in for the registration helpers of the Toolbelt.Blazor packages (not served here).
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Http;
using Toolbelt.Blazor.LoadingBar;

namespace Toolbelt.Blazor.Extensions.DependencyInjection
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddHttpClientInterceptor(this IServiceCollection services)
        {
            services.TryAddSingleton<HttpClientInterceptor>();
            services.TryAddEnumerable(ServiceDescriptor.Singleton<IHttpMessageHandlerBuilderFilter, InterceptHandlerFilter>());
            return services;
        }

        public static IServiceCollection AddLoadingBar(this IServiceCollection services, Action<LoadingBarOptions> configure)
        {
            var options = new LoadingBarOptions();
            configure(options);
            services.AddSingleton(options);
            return services.AddHttpClientInterceptor();
        }

        /// <summary>
        /// Marks the client so that the interceptor reports the requests it sends.
        /// </summary>
        public static HttpClient EnableIntercept(this HttpClient client, IServiceProvider services)
        {
            client.DefaultRequestHeaders.TryAddWithoutValidation(InterceptHandler.MarkerHeader, "1");
            return client;
        }

        /// <summary>
        /// Adds the bar at the end of the page's body.
        /// </summary>
        public static WebAssemblyHostBuilder UseLoadingBar(this WebAssemblyHostBuilder builder)
        {
            builder.RootComponents.Add<LoadingBar.LoadingBar>("body::after");
            return builder;
        }
    }
}
