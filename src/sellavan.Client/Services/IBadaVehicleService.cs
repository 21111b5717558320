/*
 * Catalogue lookups: models matched by description, then the versions of one model addressed by
 * its type, make and model codes.
 */
using sellavan.Shared.Models;

namespace sellavan.Client.Services {
    /// <summary>
    /// Lookups in the vehicle catalogue.
    /// </summary>
    public interface IBadaVehicleService {
        Task<IEnumerable<BadaVehicleModel>> GetVehicleModels(string modelDescription);
        Task<IEnumerable<BadaVehicleVersion>> GetVehicleVersions(int typeCode, int makeCode, int modelCode);
    }
}
