/*
 * Declares asynchronous vehicle-info calls keyed by plate: uploading and reading other vehicle
 * info, and sending and reading tyre-on-board data; SendTyreOnBoard returns a plain Task.
 */
using sellavan.Shared.HttpRequestModels.Vehicles;
using sellavan.Shared.Models;

namespace sellavan.Client.Services {
    public interface IVehicleService {
        Task<StringJsonResult> UploadOtherVehicleInfo(UploadOtherVehicleInfoCsvModel model);
        Task<OtherVehicleInfoFromCsv> GetOtherVehicleInfo(string plate);
        Task SendTyreOnBoard(SendTyreOnBoardRequestModel model);
        Task<string> GetTyreOnBoard(string plate);
    }
}
