/*
 * Application shell built in code rather than markup. An AuthorizeView shows signed-in users an
 * app bar, a mini navigation drawer and the page Body inside a container, while anonymous users
 * see only Body. On initialization it asks a JavaScript function to call OnUpdateAvailable back
 * when a newer build is ready. That callback shows a persistent snackbar whose action reloads the
 * page. The drawer's open state lives in _drawerOpen, which is shared by the drawer's two-way
 * binding and the menu button toggle.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using System;
using System.Threading.Tasks;
using sellavan.Client.AuthenticationStateProviders;

namespace sellavan.Client.Shared;

public class MainLayout : LayoutComponentBase
{
    [Inject] private IJSRuntime _jsRuntime { get; set; }
    [Inject] private Microsoft.AspNetCore.Components.NavigationManager NavigationManager { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private TokenAuthenticationStateProvider TokenProvider { get; set; }

    private bool NewVersionAvailable = false;
    /// <summary>
    /// Starts closed. DrawerToggle flips it and the drawer's OpenChanged callback overwrites it, so
    /// the two stay in step.
    /// </summary>
    private bool _drawerOpen = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AuthorizeView>(0);
        // RenderFragment<AuthenticationState> maps the auth state to a fragment, hence the two
        // nested lambdas: the outer one takes the state and the inner one takes the builder that
        // draws the content.
        builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)(context => authorized => BuildAuthorizedContent(authorized, context)));
        builder.AddAttribute(2, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => notAuthorized => notAuthorized.AddContent(0, Body)));
        builder.CloseComponent();
    }

    private void BuildAuthorizedContent(RenderTreeBuilder builder, AuthenticationState context)
    {
        builder.OpenComponent<MudLayout>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(layout =>
        {
            layout.OpenComponent<MudAppBar>(0);
            layout.AddAttribute(1, "Elevation", 25);
            layout.AddAttribute(2, "ChildContent", (RenderFragment)BuildAppBarContent);
            layout.CloseComponent();

            layout.OpenComponent<MudDrawer>(3);
            layout.AddAttribute(4, "ClipMode", DrawerClipMode.Always);
            layout.AddAttribute(5, "Elevation", 1);
            // The Mini variant with OpenMiniOnHover keeps a narrow rail when closed and expands it
            // while hovered.
            layout.AddAttribute(6, "Variant", DrawerVariant.Mini);
            layout.AddAttribute(7, "OpenMiniOnHover", true);
            layout.AddAttribute(8, "Open", _drawerOpen);
            // Writes the drawer's own open changes back to _drawerOpen, so the menu button's next
            // toggle starts from the current state.
            layout.AddAttribute(9, "OpenChanged", EventCallback.Factory.Create<bool>(this, (bool value) => _drawerOpen = value));
            layout.AddAttribute(10, "ChildContent", (RenderFragment)(drawer =>
            {
                drawer.OpenComponent<NavMenu>(0);
                // Passes the signed-in user's name to the menu. This branch renders only for
                // authorized users.
                drawer.AddAttribute(1, "UserInfo", context.User.Identity.Name);
                drawer.CloseComponent();
            }));
            layout.CloseComponent();

            layout.OpenComponent<MudMainContent>(11);
            layout.AddAttribute(12, "ChildContent", (RenderFragment)(main =>
            {
                main.OpenComponent<MudContainer>(0);
                main.AddAttribute(1, "MaxWidth", MaxWidth.ExtraExtraLarge);
                main.AddAttribute(2, "Class", "pt-4 pb-8");
                main.AddAttribute(3, "ChildContent", (RenderFragment)(container => container.AddContent(0, Body)));
                main.CloseComponent();
            }));
            layout.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildAppBarContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudIconButton>(0);
        builder.AddAttribute(1, "Icon", Icons.Material.Filled.Menu);
        builder.AddAttribute(2, "Color", Color.Inherit);
        builder.AddAttribute(3, "Edge", Edge.Start);
        builder.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DrawerToggle));
        builder.CloseComponent();

        builder.AddMarkupContent(5, "<img src=\"https://cdn.example/logo.png\" height=\"40\" class=\"pl-3\">");

        builder.OpenComponent<MudText>(6);
        builder.AddAttribute(7, "Typo", Typo.h6);
        builder.AddAttribute(8, "Class", "pl-3");
        builder.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Auto")));
        builder.CloseComponent();

        builder.OpenComponent<MudSpacer>(10);
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        await RegisterForUpdateAvailableNotification();
    }

    private async Task RegisterForUpdateAvailableNotification()
    {
        // Any exception from the interop call, such as the JavaScript function being absent, is
        // swallowed so the layout still renders without update notifications.
        try
        {
            // The .NET object reference and the method name let the script invoke
            // OnUpdateAvailable later.
            await _jsRuntime.InvokeAsync<object>(
                 "registerForUpdateAvailableNotification",
                 DotNetObjectReference.Create(this), nameof(OnUpdateAvailable));
        }
        catch { }
    }

    [JSInvokable("OnUpdateAvailable")]
    public Task OnUpdateAvailable()
    {
        NewVersionAvailable = true;

        ShowVersionAvailable();

        return Task.CompletedTask;

    }

    [JSInvokable("ShowVersionAvailable")]
    public Task ShowVersionAvailable()
    {
        Snackbar.Add("Nuova Versione Disponibile.", Severity.Info, config =>
        {
            config.Action = "Clicca qui!";
            config.ActionColor = Color.Primary;
            // int.MaxValue as the visible duration keeps the message up until the user acts on it.
            config.VisibleStateDuration = int.MaxValue;
            config.Onclick = snackbar =>
            {
                // forceLoad true makes the browser request the page again instead of doing an
                // in-app route change.
                NavigationManager.NavigateTo(NavigationManager.Uri, true);
                NewVersionAvailable = false;
                StateHasChanged();
                return Task.CompletedTask;
            };
        }, "");

        return Task.CompletedTask;
    }

    private void DrawerToggle()
    {
        _drawerOpen = !_drawerOpen;
    }
}
