/*
 * Holds the result of a fleet vehicle search by plate or VIN for the client. The constructor and
 * Initialize both set an empty SearchVehiclesResult, so the property has a value before any
 * search. SearchVehiclesAsync replaces it with whatever IDossierService.SearchFleetVehicle returns
 * for the given plate and VIN.
 */
using sellavan.Client.Services;
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Components.Forms;
using System.Net.Http.Json;

namespace sellavan.Client.ViewModels
{
    public class SearchFleetVehicleViewModel : ISearchFleetVehicleViewModel
    {
        private readonly IDossierService _dossierService;

        public SearchFleetVehicleViewModel(IDossierService dossierService)
        {
            _dossierService = dossierService;
            SearchVehiclesResult = new SearchVehiclesResult();
        }

        public async Task Initialize()
        {
            await Task.Delay(0);
            SearchVehiclesResult = new SearchVehiclesResult();
        }
        public SearchVehiclesResult SearchVehiclesResult { get; set; }

        public async Task SearchVehiclesAsync(string? plate, string? vin)
        {
            // Each search fully replaces the previous result instead of merging into it.
            SearchVehiclesResult = await _dossierService.SearchFleetVehicle(plate, vin);
        }

        /// <summary>
        /// A nested data shape that pairs a vehicle's plate, VIN, mileage and contract details with
        /// a BadaVehicleSelectionResult.
        /// </summary>
        public class SearchFleetVehicleResult
        {
            public string Plate { get; set; }
            public string VIN { get; set; }
            public int Km { get; set; }
            public string LegacyModel { get; set; }
            public string ContractDuration { get; set; }
            public string DefleetInfo { get; set; }
            public string CarClass { get; set; }
            public BadaVehicleSelectionResult BadaVehicle { get; set; }
        }
    }
}
