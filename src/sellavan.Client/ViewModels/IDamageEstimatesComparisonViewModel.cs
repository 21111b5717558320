/*
 * Declares comparison of damage estimates under a parent dossier. RetrieveDamageEstimatesAsync
 * takes the parent id, while DamageEstimates, ExtraFilters and Attentions are read-only lists. The
 * other actions take a single dossier id and return StringJsonResult, or a Base64FileResult for
 * printing.
 */
using sellavan.Client.Services;
using sellavan.Shared.Models;
using System.Collections.Concurrent;

namespace sellavan.Client.ViewModels {
    public interface IDamageEstimatesComparisonViewModel {
        Task RetrieveDamageEstimatesAsync(string parentDossierId);
        IEnumerable<DossierDetail.DamageEstimate> DamageEstimates { get; }
        IEnumerable<DossierDetail.ExtraFilter> ExtraFilters { get; }
        IEnumerable<DossierDetail.Attention> Attentions { get; }
        Task<StringJsonResult> AuthorizeDamageEstimate(string dossierId);
        /// <summary>
        /// Synchronous, unlike the other lookups here; selects details by a damage estimate's
        /// string id.
        /// </summary>
        IEnumerable<DossierDetail.DamageEstimate.EstimateDetail> GetDamageEstimateDetails(string damageEstimateId);
        Task<StringJsonResult> ChooseDamageEstimateWithAuthority(string dossierId);
        Task<StringJsonResult> UnlockDossier(string dossierId, string reasonForUnLock);
        /// <summary>
        /// Takes no reason argument, unlike DiscardDossier on IDossierService; RejectedReason is
        /// the settable property beside it.
        /// </summary>
        Task<StringJsonResult> DiscardDossier(string dossierId);
        Task<Base64FileResult> PrintDamageEstimate(string dossierId);
        string RejectedReason { get; set; }
        Task<StringJsonResult> UpdateUnderAttention(string dossierId, bool underAttention);
        Task<StringJsonResult> UpdateExtraFilter(string dossierId, int extraFilter);
        Task<StringJsonResult> UpdateAttention(string dossierId, int attention);
    }
}
