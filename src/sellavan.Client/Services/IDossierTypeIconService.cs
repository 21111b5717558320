/*
 * Maps a DossierTypes value to an icon string, synchronously.
 */
using sellavan.Shared.Models;

namespace sellavan.Client.Services {
    public interface IDossierTypeIconService {
        string GetDossierTypeIcon(DossierTypes t);
    }
}
