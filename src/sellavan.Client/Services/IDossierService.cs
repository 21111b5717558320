/*
 * Declares the asynchronous client contract for dossiers. Its members cover counters, paged
 * listings, base64 file exports, detail, attachments, damage estimates, history and many
 * state-changing calls. Every member returns a Task, so callers await each result, and the
 * interface itself holds no state and fixes no call order. Results use shared model types:
 * DossiersWithTotalCount for pages, Base64FileResult for files, and StringJsonResult or plain
 * string for most actions.
 */
using sellavan.Shared;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;

namespace sellavan.Client.Services {
    public interface IDossierService {
        Task<IEnumerable<IDossierCounter>> GetDossiersCounters();
        Task<IEnumerable<IDossierCounter>> GetDossiersCountersByRepairer(GetDossiersCountersByRepairerRequestModel model);
        /// <summary>
        /// The three GetDossiers overloads differ only in request model type, so the compiler picks
        /// one from the argument's static type; all return the same DossiersWithTotalCount shape.
        /// </summary>
        Task<DossiersWithTotalCount> GetDossiers(GetDossiersRequestModel model);
        Task<DossiersWithTotalCount> GetDossiers(GetDossiersByPlateRequestModel model);
        Task<DossiersWithTotalCount> GetDossiers(GetDossiersByRepairerRequestModel model);
        /// <summary>
        /// Same overload pattern as GetDossiers, but each variant yields a Base64FileResult.
        /// </summary>
        Task<Base64FileResult> GetDossiersFile(GetDossiersFileRequestModel model);
        Task<Base64FileResult> GetDossiersFile(GetDossiersFileByPlateRequestModel model);
        Task<Base64FileResult> GetDossiersFile(GetDossiersFileByRepairerRequestModel model);
        /// <summary>
        /// A dossier can be fetched by its string id or by its int number; both overloads yield a
        /// DossierDetail.
        /// </summary>
        Task<DossierDetail> GetDossierDetail(string dossierId);
        Task<DossierDetail> GetDossierDetail(int dossierNumber);
        Task<string> SendDossierToSupervisor(SendDossierToSupervisorRequestModel model);
        Task<string> AssignDossier(AssignDossierRequestModel model);
        Task<string> CreateDossier();
        /// <summary>
        /// Takes a dossier id and returns Repairer objects, the same type IRepairerService returns
        /// one at a time.
        /// </summary>
        Task<IEnumerable<Repairer>> GetRepairersToAssignWorkOrder(string dossierId);
        Task<IEnumerable<DossierDetail.Attachment>> GetDossierAttachments(string dossierId);
        /// <summary>
        /// Takes the whole Attachment and no separate dossier id parameter.
        /// </summary>
        Task<string> SendAttachment(DossierDetail.Attachment attachment);
        Task<IEnumerable<DossierDetail.DamageEstimate>> GetDamageEstimates(string dossierId);
        Task<StringJsonResult> AuthorizeDamageEstimate(string dossierId);
        Task<StringJsonResult> AuthorizeDamageEstimateWithOrder(string dossierId);
        /// <summary>
        /// pickupDate is a non-nullable DateTime, so callers must always supply a value.
        /// </summary>
        Task<string> CarReadyForPickup(string dossierId, DateTime pickupDate);
        Task<GetDossierAttachmentsCountResponse> GetDossierAttachmentsCounter(string dossierId);
        Task<SearchVehiclesResult> SearchFleetVehicle(string plate, string vin);
        Task<string> GetDossierHistoryInfo(string dossierId);
        Task<StringJsonResult> ChooseDamageEstimateWithAuthority(string dossierId);
        Task<StringJsonResult> RejectDossier(string dossierId, string reasonForReject);
        Task<StringJsonResult> UnlockDossier(string dossierId, string reasonForUnLock);
        Task<StringJsonResult> DiscardDossier(string dossierId, string reasonForReject);
        Task<Base64FileResult> GetDamageEstimateReport(string dossierId);
        Task<StringJsonResult> DeleteAttachment(string dossierId, string attachmentId);
        Task<StringJsonResult> DeleteDossier(string dossierId);
        Task<IEnumerable<HistoricalDamageEstimate>> GetHistoricalEstimates(string plate);
        Task<DossierDetail.DamageEstimate> GetApprovedOrSingleReceivedDamageEstimate(int dossierNumber);
        /// <summary>
        /// Takes the editable fields as separate arguments rather than a request model; km and
        /// dossierType are ints.
        /// </summary>
        Task<StringJsonResult> SaveDossierDetailForSupervisor(string dossierId, string notes, int km, string arfCode, int dossierType);
        Task<StringJsonResult> UpdateOnRent(string dossierId, bool onRent);
        Task<StringJsonResult> UpdateExtraFilter(string dossierId, int extraFilter);
        Task<StringJsonResult> UpdateAttention(string dossierId, int attention);
        Task<StringJsonResult> UnderAttention(string dossierId, bool underAttention);
        Task<IEnumerable<DossierDetail.ExtraFilter>> GetExtraFilters();
        Task<IEnumerable<DossierDetail.Attention>> GetAttentions();
        Task<string> CloneDossierForSupervisor(string dossierId);
        Task<StringJsonResult> UploadPO(UploadPO_Model model);
    }
}
