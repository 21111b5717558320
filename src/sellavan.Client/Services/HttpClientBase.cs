/*
 * Base for the typed back-end services. Get and Post build an HttpRequestMessage and hand it to
 * SendRequest, which adds a bearer token, sends the request through a named client from the
 * factory and deserializes the JSON body into T.
 */
using sellavan.Client.AuthenticationStateProviders;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;

namespace sellavan.Client.Services
{
    public class HttpClientBase
    {
        private readonly HttpClient _httpClient;
        private readonly TokenAuthenticationStateProvider _authenticationStateProvider;

        public HttpClientBase(IHttpClientFactory httpClientFactory, TokenAuthenticationStateProvider authenticationStateProvider)
        {
            _httpClient = httpClientFactory.CreateClient("BackEndServerHttpClient");
            _authenticationStateProvider = authenticationStateProvider;
        }

        /// <summary>
        /// The token is read from the authentication state provider on every call rather than being
        /// cached here.
        /// </summary>
        protected async Task<T> SendRequest<T>(HttpRequestMessage request)
        {
            var token = await _authenticationStateProvider.GetTokenAsync();
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);

            using var response = await _httpClient.SendAsync(request);

            // Any non-success status becomes a plain Exception that carries only the reason
            // phrase, so callers see failures as exceptions rather than as a null result.
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception(response.ReasonPhrase);                
            }
            
            return await response.Content.ReadFromJsonAsync<T>();
        }

        protected async Task<T> Get<T>(string uri)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, uri);
            return await SendRequest<T>(request);
        }

        protected async Task<T> Post<T>(string uri, object content)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, uri);
            // Serialized with the default serializer options, so property names keep their C#
            // casing.
            var json = System.Text.Json.JsonSerializer.Serialize(content);
            request.Content = new StringContent(json, Encoding.UTF8, "application/json");

            return await SendRequest<T>(request);
        }
    }
}
