using Toolbelt.Blazor;
using Microsoft.AspNetCore.Components;
using sellavan.Client.Services;
using System.Text.Json.Nodes;

namespace sellavan.Client.Services
{
    /// <summary>
    /// Hooks InterceptResponse onto the interceptor's AfterSend event for HTTP responses. Callers
    /// pair RegisterEvent with DisposeEvent so the handler is removed rather than left attached.
    /// </summary>
    public class HttpInterceptorService
    {
        private readonly HttpClientInterceptor _interceptor;
        private readonly NavigationManager _navManager;


        public HttpInterceptorService(HttpClientInterceptor interceptor, NavigationManager navManager)
        {
            _interceptor = interceptor;
            _navManager = navManager;

        }

        /// <summary>
        /// Calling this twice subscribes the handler twice, and each call needs its own
        /// DisposeEvent.
        /// </summary>
        public void RegisterEvent() => _interceptor.AfterSend += InterceptResponse;

        private void InterceptResponse(object sender, HttpClientInterceptorEventArgs e)
        {
        }

        public void DisposeEvent() => _interceptor.AfterSend -= InterceptResponse;

    }
}
