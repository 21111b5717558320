/*
 * Keeps a token and its expiry under two localStorage keys through JS interop, and rebuilds the
 * signed-in user from the token's payload each time the authentication state is requested.
 * SetTokenAsync and LogoutAsync write or remove both keys, then tell the framework to read the
 * state again, which runs GetAuthenticationStateAsync. That method reads the token through
 * GetTokenAsync, so a missing or expired token yields an anonymous user. The user built there is
 * cached in _user, and the name and role helpers read that cache rather than localStorage.
 */
using System.Globalization;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.JSInterop;

namespace sellavan.Client.AuthenticationStateProviders
{
    /// <summary>
    /// Keeps the back end's token and its expiry in the browser's localStorage and builds the
    /// signed-in user from the claims in the token's payload.
    /// </summary>
    public class TokenAuthenticationStateProvider : AuthenticationStateProvider
    {
        private const string TokenKey = "authToken";
        private const string ExpiryKey = "authTokenExpiry";

        private readonly IJSRuntime _jsRuntime;
        private ClaimsPrincipal _user = new(new ClaimsIdentity());

        public TokenAuthenticationStateProvider(IJSRuntime jsRuntime)
        {
            _jsRuntime = jsRuntime;
        }

        /// <summary>
        /// The stored token, or null when there is none or it has expired.
        /// </summary>
        public async Task<string?> GetTokenAsync()
        {
            var token = await _jsRuntime.InvokeAsync<string?>("localStorage.getItem", TokenKey);
            var expiry = await _jsRuntime.InvokeAsync<string?>("localStorage.getItem", ExpiryKey);
            // The token is dropped when either key is missing, when the expiry does not parse, or
            // when it is at or before now in UTC. RoundtripKind keeps the kind written by the
            // round-trip format, so ToUniversalTime converts a local or UTC expiry to the same
            // instant.
            if (string.IsNullOrWhiteSpace(token)
                || !DateTime.TryParse(expiry, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var expiryDate)
                || expiryDate.ToUniversalTime() <= DateTime.UtcNow)
            {
                return null;
            }
            return token;
        }

        public async Task SetTokenAsync(string token, DateTime expiry)
        {
            await _jsRuntime.InvokeVoidAsync("localStorage.setItem", TokenKey, token);
            // Written in the round-trip "o" format with the invariant culture, which is the form
            // GetTokenAsync parses back.
            await _jsRuntime.InvokeVoidAsync("localStorage.setItem", ExpiryKey, expiry.ToString("o", CultureInfo.InvariantCulture));
            // The task handed on computes the new state, so listening components re-render with
            // the user built from the token just stored.
            NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());
        }

        public async Task LogoutAsync()
        {
            await _jsRuntime.InvokeVoidAsync("localStorage.removeItem", TokenKey);
            await _jsRuntime.InvokeVoidAsync("localStorage.removeItem", ExpiryKey);
            NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());
        }

        public override async Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            var token = await GetTokenAsync();
            // "name" and "role" are set as the claim types behind Identity.Name and IsInRole, so
            // the payload's own "name" and "role" properties drive UserName and the role checks.
            // Without a token, the identity has no authentication type and counts as anonymous.
            var identity = token == null ? new ClaimsIdentity() : new ClaimsIdentity(ParseClaims(token), "jwt", "name", "role");
            _user = new ClaimsPrincipal(identity);
            return new AuthenticationState(_user);
        }

        /// <summary>
        /// Reads the cached _user, which stays anonymous until GetAuthenticationStateAsync has run,
        /// so it gives the empty string until then.
        /// </summary>
        public string UserName() => _user.Identity?.Name ?? "";

        public bool IsLocation() => _user.IsInRole("Location");

        public bool IsSupervisorViewer() => _user.IsInRole("SupervisorViewer");

        public bool IsRepairer() => _user.IsInRole("Repairer");

        private static IEnumerable<Claim> ParseClaims(string token)
        {
            // The payload is the second dot-separated segment, in base64url. Mapping '-' and '_'
            // back to '+' and '/' makes it standard base64 for Convert.
            var payload = token.Split('.')[1].Replace('-', '+').Replace('_', '/');
            // Pads to a multiple of 4. A length of 10 gets (4 - 2) % 4 = 2 '=' signs, and a length
            // of 12 gets (4 - 0) % 4 = 0.
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            using var json = JsonDocument.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
            var claims = new List<Claim>();
            foreach (var property in json.RootElement.EnumerateObject())
            {
                // An array value, such as several roles, becomes one claim per element, so
                // IsInRole matches any of them.
                if (property.Value.ValueKind == JsonValueKind.Array)
                {
                    claims.AddRange(property.Value.EnumerateArray().Select(v => new Claim(property.Name, v.ToString())));
                }
                else
                {
                    // Other values keep their JSON text: a string gives its content, and a number
                    // such as 42 gives "42".
                    claims.Add(new Claim(property.Name, property.Value.ToString()));
                }
            }
            return claims;
        }
    }
}
