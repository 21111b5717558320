/*
 * Fetches one repairer from the back end by id through the inherited authenticated Get, which
 * throws on a non-success status. The result is null only if the response body deserializes to
 * null.
 */
using sellavan.Client.AuthenticationStateProviders;
using sellavan.Shared.Models;
using System.Net.Http;

namespace sellavan.Client.Services
{
    public class RepairerService : HttpClientBase, IRepairerService
    {
        public RepairerService(IHttpClientFactory httpClientFactory, TokenAuthenticationStateProvider authenticationStateProvider)
            : base(httpClientFactory, authenticationStateProvider)
        { }

        public async Task<Repairer?> GetRepairer( int repairerId)
        {
            return await Get<Repairer>($"Repairer/GetRepairer?repairerId={repairerId}");
        }
    }
}
