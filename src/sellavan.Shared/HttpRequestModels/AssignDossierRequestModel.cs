/*
 * Request body naming a dossier, the repairers to assign it to and an optional expiry date.
 */
using sellavan.Shared.Models;

namespace sellavan.Shared.HttpRequestModels
{
    public class AssignDossierRequestModel
    {
        public string? DossierId { get; set; }
        public IEnumerable<Repairer> Repairers { get; set; }
        public DateTime? ExpirationDate { get; set; }
    }
}
