/*
 * Client for the back end's Vehicle endpoints. Lookups by plate go through the inherited Get with
 * the plate in the query string, and uploads go through Post with a JSON body.
 */
using sellavan.Client.AuthenticationStateProviders;
using sellavan.Shared.HttpRequestModels.Orders;
using sellavan.Shared.HttpRequestModels.Vehicles;
using sellavan.Shared.Models;
using System.Net.Http;

namespace sellavan.Client.Services
{
    public class VehicleService  : HttpClientBase, IVehicleService
    {
        public VehicleService(IHttpClientFactory httpClientFactory, TokenAuthenticationStateProvider authenticationStateProvider)
            : base(httpClientFactory, authenticationStateProvider)
        { }

        public async Task<OtherVehicleInfoFromCsv?> GetOtherVehicleInfo(string plate)
        {
            return await Get<OtherVehicleInfoFromCsv?>("Vehicle/GetOtherVehicleInfo?plate=" + plate);
        }

        public async Task<string?> GetTyreOnBoard(string plate)
        {
            // The body is read as JSON, so the string result must arrive as a JSON string literal
            // rather than as raw text.
            return await Get<string?>("Vehicle/GetTyreOnBoard?plate=" + plate);
        }

        public async Task SendTyreOnBoard(SendTyreOnBoardRequestModel model)
        {
           // The returned StringJsonResult is discarded, but a failure still surfaces as the
           // exception thrown by SendRequest.
           await Post<StringJsonResult>("Vehicle/SendTyreOnBoard", model);
        }

        public async Task<StringJsonResult?> UploadOtherVehicleInfo(UploadOtherVehicleInfoCsvModel model)
        {
            return await Post<StringJsonResult>("Vehicle/UploadOtherVehicleInfoCsv", model);
        }
    }
}
