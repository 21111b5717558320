/*
 * Signs a user in. SignIn clears any earlier error and sends the bound credentials to the logon
 * service. When a token comes back, SignIn passes it and its expiry to the token authentication
 * state provider. A null result or a missing token only sets the error message shown on the page.
 */
using sellavan.Client.AuthenticationStateProviders;
using sellavan.Client.Services;
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Components;

namespace sellavan.Client.Pages
{
    /// <summary>
    /// Shown for every protected route while nobody is signed in; a valid token makes the
    /// requested page appear.
    /// </summary>
    public partial class Login : ComponentBase
    {
        [Inject]
        private ILogonService LogonService { get; set; } = null!;

        [Inject]
        private TokenAuthenticationStateProvider TokenAuthenticationStateProvider { get; set; } = null!;

        private readonly Credentials _credentials = new();
        private string? _error;
        private bool _signingIn;

        private async Task SignIn()
        {
            _error = null;
            _signingIn = true;
            try
            {
                var result = await LogonService.GetToken(_credentials.UserName, _credentials.Password);
                if (result?.Token == null)
                {
                    _error = "Nome utente o password non validi.";
                    return;
                }
                await TokenAuthenticationStateProvider.SetTokenAsync(result.Token, result.Expiry);
            }
            finally
            {
                // This runs on every exit, including the early return and an exception thrown by
                // GetToken, so the busy flag never stays set. Any such exception still propagates
                // after this block.
                _signingIn = false;
            }
        }
    }
}
