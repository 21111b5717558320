/*
 * Gets a login token. LogonService posts the credentials as JSON to login/GetToken and reads the
 * LoginResult from the response body, while LogonServiceMock skips the network and returns a fixed
 * token.
 */
using sellavan.Shared.Models;
using System.Net.Http.Json;

namespace sellavan.Client.Services
{
    public class LogonService : ILogonService
    {
        private readonly HttpClient _http;
        public LogonService(HttpClient http)
        {
            _http = http;
        }
        public async Task<LoginResult> GetToken(string userName, string password)
        {
            var result = await _http.PostAsJsonAsync("login/GetToken", new Credentials { UserName = userName, Password = password });
            return await result.Content.ReadFromJsonAsync<LoginResult>();
        }
    }
    public class LogonServiceMock : ILogonService
    {
        public LogonServiceMock()
        {
        }

        public async Task<LoginResult> GetToken(string userName, string password)
        {
            // The expiry is set a hundred years ahead of the local time so the mock token does not
            // lapse.
            return await Task.FromResult(new LoginResult()
            {
                Expiry = DateTime.Now.AddYears(100),
                Token = "YOUR_MOCK_JWT_TOKEN"
            });
        }
    }
}
