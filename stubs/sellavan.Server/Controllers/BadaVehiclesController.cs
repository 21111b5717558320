// Stand-in back end: the vehicle catalogue of seed.json.
using Microsoft.AspNetCore.Mvc;
using sellavan.Shared.Models;

namespace sellavan.Server.Controllers;

[ApiController]
[Route("api/[controller]/[action]")]
public class BadaVehiclesController(Store store) : ControllerBase
{
    /// <summary>
    /// The models whose make or model description contains the text, without their versions.
    /// </summary>
    [HttpGet]
    public IEnumerable<BadaVehicleModel> GetVehicleModels(string? modelDescription) =>
        store.Catalogue.Where(e => $"{e.MakeDescription} {e.ModelDescription}".Contains(modelDescription?.Trim() ?? "", StringComparison.OrdinalIgnoreCase))
            .Select(e => new BadaVehicleModel
            {
                VehicleTypeCode = e.VehicleTypeCode,
                VehicleTypeDescription = e.VehicleTypeDescription,
                MakeCode = e.MakeCode,
                MakeDescription = e.MakeDescription,
                ModelCode = e.ModelCode,
                ModelDescription = e.ModelDescription
            });

    [HttpGet]
    public IEnumerable<BadaVehicleVersion> GetVehicleVersions(int vehicleTypeCode, int makeCode, int modelCode) =>
        store.Catalogue.FirstOrDefault(e => e.VehicleTypeCode == vehicleTypeCode && e.MakeCode == makeCode && e.ModelCode == modelCode)?.Versions ?? [];
}
