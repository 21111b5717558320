/*
 * Declares dossier detail state: RetrieveDossierDetailAsync takes an id, while CarReadyForPickup,
 * RejectDossier and SaveDossierDetailForSupervisor take none and so depend on model state,
 * RejectDossier beside the settable ReasonForReject.
 */
using sellavan.Client.Services;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;

namespace sellavan.Client.ViewModels {
    public interface IDossierDetailViewModel {
        DossierDetail DossierDetail { get; }
        Task RetrieveDossierDetailAsync(string dossierId);
        Task<string> AssignDossier(AssignDossierRequestModel model);
        Task<string> CarReadyForPickup();
        Task<StringJsonResult> RejectDossier();
        string ReasonForReject { get; set; }
        void Initialize();
        IEnumerable<HistoricalDamageEstimate> HistoricalEstimates { get; set; }
        Task<StringJsonResult> SaveDossierDetailForSupervisor();
        Task<StringJsonResult> UpdateOnRent(string dossierId, bool onRent);
    }
}
