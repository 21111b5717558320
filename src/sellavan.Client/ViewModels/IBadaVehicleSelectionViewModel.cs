/*
 * Declares selection across three levels, model, version and version detail:
 * RetrieveVehiclesModelsAsync takes a description string, only SelectModel is asynchronous, two
 * checks report whether a version or detail is selected, and GetSelectedVersionDetail yields a
 * BadaVehicleSelectionResult.
 */
using sellavan.Client.Services;
using sellavan.Shared.Models;

namespace sellavan.Client.ViewModels {

    public interface IBadaVehicleSelectionViewModel {
        IEnumerable<BadaVehicleModel> VehiclesModels { get; }
        Task RetrieveVehiclesModelsAsync(string modelDescription);
        void ClearData();
        Task SelectModel(BadaVehicleModel model);
        void SelectVersion(BadaVehicleVersion version);
        void SelectVersionDetail(BadaVehicleVersionDetail version);
        bool VersionIsSelected();
        bool VersionDetailIsSelected();
        BadaVehicleVersion GetSelectedVersion();
        BadaVehicleSelectionResult GetSelectedVersionDetail();
    }
}
