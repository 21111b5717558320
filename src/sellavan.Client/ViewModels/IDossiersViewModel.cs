/*
 * Declares a paged dossier list with a settable int DossierStatus: RetrieveDossiersAsync takes
 * page number and size, GetDossiersFile takes no arguments, and per-dossier actions return
 * StringJsonResult or a file.
 */
using sellavan.Client.Services;
using sellavan.Shared.Helpers;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;

namespace sellavan.Client.ViewModels {

    public interface IDossiersViewModel {
        int DossierStatus { get; set; }
        PagedList<DossierInfo> DossiersPagedList { get; }
        Task RetrieveDossiersAsync(int pageNumber, int pageSize);
        Task<Base64FileResult> GetDossiersFile();
        /// <summary>
        /// Keyed by int dossier number, unlike every other per-dossier action here, which takes a
        /// string dossier id.
        /// </summary>
        Task<IEnumerable<DossierDetail.DamageEstimate.EstimateDetail>> GetEstimateDetails(int dossierNumber);
        Task<string> CloneDossierForSupervisor(string dossierId);
        Task<StringJsonResult> AuthorizeDossier(string dossierId);
        Task<StringJsonResult> ChooseDamageEstimateWithAuthority(string dossierId);
        Task<StringJsonResult> RejectDossier(string dossierId, string reasonForReject);
        Task<StringJsonResult> UnlockDossier(string dossierId, string reasonForUnLock);
        Task<Base64FileResult> PrintDamageEstimate(string dossierId);
    }
}
