/*
 * Declares dossier counters, lookup through DossierNumberSearchField, a synchronous
 * CanCreateNewDossier check, asynchronous CreateDossier, and ClearData.
 */
using sellavan.Client.Services;
using sellavan.Shared.Models;

namespace sellavan.Client.ViewModels {
    public interface IDossiersCountersViewModel {
        IEnumerable<IDossierCounter> DossierCounters { get; }
        Task RetrieveDossierCountersAsync();
        Task<DossierDetail> FindDossierByNumber();
        string DossierNumberSearchField { get; set; }
        bool CanCreateNewDossier();
        Task<string> CreateDossier();
        void ClearData();
    }
}
