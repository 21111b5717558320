/*
 * Carries a CSV file as Base64 text.
 */
namespace sellavan.Shared.HttpRequestModels.Vehicles;
public class UploadOtherVehicleInfoCsvModel
{
    public string Base64File { get; set; }
}
