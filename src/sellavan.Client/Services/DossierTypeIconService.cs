/*
 * Maps each dossier type to a MudBlazor Material icon string for display. Related types share one
 * icon: both tyre types use TireRepair and the three glass types use Window. Any other value falls
 * back to the generic Description icon.
 */
using MudBlazor;
using sellavan.Shared.Models;

namespace sellavan.Client.Services {
    public class DossierTypeIconService : IDossierTypeIconService {
        /// <summary>
        /// A Material icon per dossier type; an unknown type gets the generic one.
        /// </summary>
        public string GetDossierTypeIcon(DossierTypes t) => t switch {
            DossierTypes.BodyShop => Icons.Material.Filled.CarRepair,
            DossierTypes.Mechanical => Icons.Material.Filled.Build,
            DossierTypes.Tyres or DossierTypes.IncidentTyres => Icons.Material.Filled.TireRepair,
            DossierTypes.VetroCarGlass or DossierTypes.LeasysGlass or DossierTypes.Glass => Icons.Material.Filled.Window,
            DossierTypes.Transport => Icons.Material.Filled.LocalShipping,
            DossierTypes.Multiple => Icons.Material.Filled.Layers,
            DossierTypes.OcmWarranty => Icons.Material.Filled.VerifiedUser,
            _ => Icons.Material.Filled.Description
        };
    }
}
