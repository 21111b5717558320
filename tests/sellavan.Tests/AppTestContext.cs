using Bunit;
using Bunit.Rendering;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using sellavan.Client.AuthenticationStateProviders;
using sellavan.Server;
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace sellavan.Tests;

/// <summary>
/// The client's own services, registered by its Program, talking to the stand-in back end in memory;
/// bunit's JSInterop stands in for the browser, with a localStorage that keeps what is stored.
/// </summary>
public class AppTestContext : BunitContext
{
    public WebApplicationFactory<Program> Server { get; } = new();
    public Dictionary<string, string?> LocalStorage { get; } = new();

    static AppTestContext()
    {
        // The tests run side by side, each with its own in-memory back end.
        DefaultWaitTimeout = TimeSpan.FromSeconds(10);
    }

    public AppTestContext()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        JSInterop.AddInvocationHandler(new LocalStorageGetItem(LocalStorage));
        JSInterop.AddInvocationHandler(new LocalStorageSetOrRemove(LocalStorage));
        // bunit's placeholders give way to the app's own authorization.
        Services.RemoveAll<IAuthorizationService>();
        Services.RemoveAll<IAuthorizationPolicyProvider>();
        sellavan.Client.Program.ConfigureServices(Services, new HostEnvironment());
        Services.AddHttpClient("BackEndServerHttpClient").ConfigurePrimaryHttpMessageHandler(() => Server.Server.CreateHandler());
        Services.AddScoped(sp => new HttpClient(Server.Server.CreateHandler()) { BaseAddress = new Uri(HostEnvironment.Address + "api/") });
    }

    /// <summary>
    /// Signs in through the stand-in's login, as the Login page does.
    /// </summary>
    public async Task SignInAsync(string userName, string password)
    {
        var result = await Services.GetRequiredService<sellavan.Client.Services.ILogonService>().GetToken(userName, password);
        LocalStorage["authToken"] = result.Token;
        LocalStorage["authTokenExpiry"] = result.Expiry.ToString("o");
        await Services.GetRequiredService<TokenAuthenticationStateProvider>().GetAuthenticationStateAsync();
    }

    /// <summary>
    /// Renders a page or component with the providers App.razor gives it (popovers, dialogs).
    /// </summary>
    public IRenderedComponent<TComponent> RenderWithProviders<TComponent>(params (string Name, object? Value)[] parameters) where TComponent : IComponent
    {
        Host = Render(builder =>
        {
            builder.OpenComponent<MudPopoverProvider>(0);
            builder.CloseComponent();
            builder.OpenComponent<MudDialogProvider>(1);
            builder.CloseComponent();
            builder.OpenComponent<TComponent>(2);
            foreach (var (name, value) in parameters)
            {
                builder.AddAttribute(3, name, value);
            }
            builder.CloseComponent();
        });
        return Host.FindComponent<TComponent>();
    }

    /// <summary>
    /// Markup of everything rendered, dialogs and popovers included.
    /// </summary>
    public string Markup() => Host!.Markup;

    public void WaitForText(string text) => Host!.WaitForAssertion(() => Assert.Contains(text, Host.Markup), TimeSpan.FromSeconds(5));

    public IReadOnlyList<AngleSharp.Dom.IElement> FindAllEverywhere(string selector) => Host!.FindAll(selector);

    private IRenderedComponent<ContainerFragment>? Host { get; set; }

    /// <summary>
    /// For what changes with no render to wait on, such as a navigation after a call.
    /// </summary>
    public void WaitUntil(Func<bool> condition)
    {
        var until = DateTime.UtcNow.AddSeconds(10);
        while (!Renderer.Dispatcher.InvokeAsync(condition).Result)
        {
            Assert.True(DateTime.UtcNow < until, "The condition did not hold within 10 seconds.");
            Thread.Sleep(20);
        }
    }

    public T Get<T>() where T : notnull => Services.GetRequiredService<T>();

    public string Uri => Get<NavigationManager>().Uri;

    /// <summary>
    /// The seeded dossier with that number, as the back end has it now.
    /// </summary>
    public Store Store => Server.Services.GetRequiredService<Store>();

    public DossierDetail Dossier(int number)
    {
        var store = Store;
        lock (store) return store.ToDetail(store.Dossiers.Single(e => e.Info.DossierNumber == number));
    }

    protected override async ValueTask DisposeAsyncCore()
    {
        await base.DisposeAsyncCore();
        await Server.DisposeAsync();
    }

    private class HostEnvironment : IWebAssemblyHostEnvironment
    {
        public const string Address = "http://localhost/";
        public string Environment => "Development";
        public string BaseAddress => Address;
    }

    private class LocalStorageGetItem(Dictionary<string, string?> items)
        : JSRuntimeInvocationHandlerBase<string?>(invocation => invocation.Identifier == "localStorage.getItem", false)
    {
        protected override Task<string?> HandleAsync(JSRuntimeInvocation invocation)
        {
            base.HandleAsync(invocation);
            return Task.FromResult(items.GetValueOrDefault((string)invocation.Arguments[0]!));
        }
    }

    private class LocalStorageSetOrRemove(Dictionary<string, string?> items)
        : JSRuntimeInvocationHandler(invocation => invocation.Identifier is "localStorage.setItem" or "localStorage.removeItem", false)
    {
        protected override Task<Microsoft.JSInterop.Infrastructure.IJSVoidResult> HandleAsync(JSRuntimeInvocation invocation)
        {
            base.HandleAsync(invocation);
            var key = (string)invocation.Arguments[0]!;
            if (invocation.Identifier == "localStorage.setItem")
            {
                items[key] = (string?)invocation.Arguments[1];
            }
            else
            {
                items.Remove(key);
            }
            return Task.FromResult<Microsoft.JSInterop.Infrastructure.IJSVoidResult>(null!);
        }
    }
}
