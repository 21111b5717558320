// Stand-in for the Toolbelt.Blazor.HttpClientInterceptor package (not served here): only the members the client uses.
using Microsoft.Extensions.Http;

namespace Toolbelt.Blazor
{
    public class HttpClientInterceptorEventArgs : EventArgs
    {
        public HttpClientInterceptorEventArgs(HttpRequestMessage request, HttpResponseMessage? response)
        {
            Request = request;
            Response = response;
        }

        public HttpRequestMessage Request { get; }
        public HttpResponseMessage? Response { get; }
    }

    /// <summary>
    /// Raises BeforeSend and AfterSend around each request sent by an HttpClient on which
    /// EnableIntercept was called.
    /// </summary>
    public class HttpClientInterceptor
    {
        public event EventHandler<HttpClientInterceptorEventArgs>? BeforeSend;
        public event EventHandler<HttpClientInterceptorEventArgs>? AfterSend;

        internal void OnBeforeSend(HttpRequestMessage request) => BeforeSend?.Invoke(this, new(request, null));
        internal void OnAfterSend(HttpRequestMessage request, HttpResponseMessage? response) => AfterSend?.Invoke(this, new(request, response));
    }

    /// <summary>
    /// Sits in every handler pipeline built by the HttpClient factory; it only reports the requests
    /// that carry the marker header set by EnableIntercept, and takes the marker off before sending.
    /// </summary>
    internal class InterceptHandler : DelegatingHandler
    {
        internal const string MarkerHeader = "X-HttpClientInterceptor";
        private readonly HttpClientInterceptor _interceptor;

        public InterceptHandler(HttpClientInterceptor interceptor) => _interceptor = interceptor;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (!request.Headers.Remove(MarkerHeader))
            {
                return await base.SendAsync(request, cancellationToken);
            }
            HttpResponseMessage? response = null;
            _interceptor.OnBeforeSend(request);
            try
            {
                response = await base.SendAsync(request, cancellationToken);
                return response;
            }
            finally
            {
                _interceptor.OnAfterSend(request, response);
            }
        }
    }

    internal class InterceptHandlerFilter : IHttpMessageHandlerBuilderFilter
    {
        private readonly HttpClientInterceptor _interceptor;

        public InterceptHandlerFilter(HttpClientInterceptor interceptor) => _interceptor = interceptor;

        public Action<HttpMessageHandlerBuilder> Configure(Action<HttpMessageHandlerBuilder> next) => builder =>
        {
            next(builder);
            builder.AdditionalHandlers.Insert(0, new InterceptHandler(_interceptor));
        };
    }
}
