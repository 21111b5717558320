/*
 * Looks up vehicle catalogue data through two GET routes: models matching a free-text description,
 * and versions for a chosen type, make and model code triple.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using sellavan.Client.AuthenticationStateProviders;
using sellavan.Shared.Models;

namespace sellavan.Client.Services;

public class BadaVehicleService : HttpClientBase, IBadaVehicleService
{
    public BadaVehicleService(IHttpClientFactory httpClientFactory, TokenAuthenticationStateProvider authenticationStateProvider) : base(httpClientFactory, authenticationStateProvider)
    {
    }

    /// <summary>
    /// Uri.EscapeDataString keeps spaces or ampersands inside the parameter value. A null
    /// description throws ArgumentNullException before any request is sent.
    /// </summary>
    public async Task<IEnumerable<BadaVehicleModel>> GetVehicleModels(string modelDescription) => await Get<IEnumerable<BadaVehicleModel>>("BadaVehicles/GetVehicleModels?modelDescription=" + Uri.EscapeDataString(modelDescription));

    public async Task<IEnumerable<BadaVehicleVersion>> GetVehicleVersions(int typeCode, int makeCode, int modelCode) => await Get<IEnumerable<BadaVehicleVersion>>($"BadaVehicles/GetVehicleVersions?vehicleTypeCode={typeCode}&makeCode={makeCode}&modelCode={modelCode}");
}
