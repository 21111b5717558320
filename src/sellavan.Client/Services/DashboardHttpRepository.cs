/*
 * Fetches dashboard data for a date range from the server through the inherited Get and Post
 * helpers, plus a file export of validated dossiers.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using sellavan.Client.AuthenticationStateProviders;
using sellavan.Shared;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Components.Authorization;

namespace sellavan.Client.Services;

public class DashboardHttpRepository : HttpClientBase, IDashboardHttpRepository
{
    public DashboardHttpRepository(IHttpClientFactory httpClientFactory, TokenAuthenticationStateProvider authenticationStateProvider) : base(httpClientFactory, authenticationStateProvider)
    {
    }

    /// <summary>
    /// The range goes out as query parameters, written with each DateTime's default string form,
    /// and the server's string result is returned.
    /// </summary>
    public async Task<StringJsonResult> CallDashboardEndpoint(DateTime dateFrom, DateTime dateTo) =>
        await Get<StringJsonResult>($"Dashboard/UserConnectedToDashboard?dateFrom={dateFrom}&dateTo={dateTo}");

    /// <summary>
    /// Packs the three arguments into a request model and posts it. A null vehicleSubType is sent
    /// as null.
    /// </summary>
    public async Task<DashboardData> GetDashboardData(DateTime dateFrom, DateTime dateTo, int? vehicleSubType) =>
        await Post<DashboardData>("Dashboard/GetDashboardDataNew", new GetDashboardDataRequestModel { DateFrom = dateFrom, DateTo = dateTo, VehicleSubType = vehicleSubType });

    /// <summary>
    /// The result carries a file encoded as Base64 for the given filter model.
    /// </summary>
    public async Task<Base64FileResult> GetValidateDossiers(GetValidateDossiersRequestModel model) => await Post<Base64FileResult>("Dashboard/GetValidateDossiers", model);

}
