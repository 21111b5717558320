using sellavan.Client.AuthenticationStateProviders;
using sellavan.Client.Services;
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;

namespace sellavan.Client.Shared
{
    /// <summary>
    /// The drawer's menu: the signed-in user, the pages, the unread message counts and the sign-out.
    /// </summary>
    public partial class NavMenu : ComponentBase, IDisposable
    {
        [Inject]
        private IAuctionMessageService AuctionMessageService { get; set; } = null!;

        [Inject]
        private TokenAuthenticationStateProvider TokenAuthenticationStateProvider { get; set; } = null!;

        [Inject]
        private NavigationManager NavigationManager { get; set; } = null!;

        [Parameter]
        public string? UserInfo { get; set; }

        private AuctionMessagesCounters _counters = new();

        protected override async Task OnInitializedAsync()
        {
            // The counts are read again on every navigation, so reading a message lowers them.
            NavigationManager.LocationChanged += OnLocationChanged;
            await RetrieveCountersAsync();
        }

        private async Task RetrieveCountersAsync()
        {
            try
            {
                _counters = await AuctionMessageService.GetMessagesCounters();
            }
            catch (Exception)
            {
                // Without counts the menu still works.
            }
        }

        private async void OnLocationChanged(object? sender, LocationChangedEventArgs e)
        {
            await RetrieveCountersAsync();
            await InvokeAsync(StateHasChanged);
        }

        private async Task Logout()
        {
            await TokenAuthenticationStateProvider.LogoutAsync();
            NavigationManager.NavigateTo("/");
        }

        public void Dispose() => NavigationManager.LocationChanged -= OnLocationChanged;
    }
}
