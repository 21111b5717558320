/*
 * Declares a search by plate and vin with a settable SearchVehiclesResult.
 */
using sellavan.Client.Services;
using sellavan.Shared.Models;

namespace sellavan.Client.ViewModels {
    public interface ISearchFleetVehicleViewModel {
        Task Initialize();
        SearchVehiclesResult SearchVehiclesResult { get; set; }
        Task SearchVehiclesAsync(string plate, string vin);
    }
}
