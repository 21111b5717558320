// Stand-in for the Toolbelt.Blazor.LoadingBar package (not served here): a thin bar at the top of the
// page while an intercepted request is in flight.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Toolbelt.Blazor.LoadingBar
{
    public class LoadingBarOptions
    {
        public string? LoadingBarColor { get; set; }
    }

    public class LoadingBar : ComponentBase, IDisposable
    {
        [Inject] private HttpClientInterceptor Interceptor { get; set; } = default!;
        [Inject] private LoadingBarOptions Options { get; set; } = default!;

        private int _inFlight;

        protected override void OnInitialized()
        {
            Interceptor.BeforeSend += OnBeforeSend;
            Interceptor.AfterSend += OnAfterSend;
        }

        private void OnBeforeSend(object? sender, HttpClientInterceptorEventArgs e) => Update(1);
        private void OnAfterSend(object? sender, HttpClientInterceptorEventArgs e) => Update(-1);

        private void Update(int delta)
        {
            Interlocked.Add(ref _inFlight, delta);
            InvokeAsync(StateHasChanged);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (_inFlight <= 0)
            {
                return;
            }
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "loading-bar");
            builder.AddAttribute(2, "style", $"position:fixed;top:0;left:0;width:100%;height:3px;z-index:10000;background-color:{Options.LoadingBarColor ?? "#1E88E5"};");
            builder.CloseElement();
        }

        public void Dispose()
        {
            Interceptor.BeforeSend -= OnBeforeSend;
            Interceptor.AfterSend -= OnAfterSend;
        }
    }
}
