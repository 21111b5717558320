/*
 * Declares dossier state: detail and attachments load by id, SetBadaVehicle takes a selection
 * result, and SendDossierToSupervisor and DeleteDossier take no id, depending on model state.
 */
using sellavan.Client.Services;
using sellavan.Shared.Models;

namespace sellavan.Client.ViewModels {
    public interface IDossierForLocationViewModel {
        DossierDetail DossierDetail { get; }
        Task RetrieveDossierDetailAsync(string dossierId);
        Task RetrieveAttachmentsDetailAsync(string dossierId);
        Task<string> SendDossierToSupervisor();
        IEnumerable<DossierDetail.Attachment> Attachments { get; }
        Task AddAttachment(DossierDetail.Attachment attachment);
        void SetBadaVehicle(BadaVehicleSelectionResult vehicle);
        Task<int> GetDossierAttachmentsCount(string dossierId);
        bool VehicleNotFound { get; set; }
        Task<StringJsonResult> DeleteDossier();
    }
}
