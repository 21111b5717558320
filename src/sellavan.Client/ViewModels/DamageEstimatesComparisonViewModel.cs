/*
 * Holds the estimates of one parent case together with the extra filter and attention option
 * lists, loaded by RetrieveDamageEstimatesAsync, and passes each case action straight to the
 * dossier service, returning its result unchanged. Only the three lists and RejectedReason are
 * kept as state; the action methods take the case id from the caller and neither read nor refresh
 * the loaded lists. DiscardDossier reads RejectedReason, so whatever reason was set earlier
 * travels with it.
 */
using sellavan.Client.Services;
using sellavan.Shared.Models;
using static sellavan.Shared.Models.DossierDetail;
namespace sellavan.Client.ViewModels
{
    /// <summary>
    /// Data and actions for comparing the damage estimates of one parent case.
    /// </summary>
    public class DamageEstimatesComparisonViewModel : IDamageEstimatesComparisonViewModel
    {
        private readonly IDossierService _dossierService;
        /// <summary>
        /// Null until RetrieveDamageEstimatesAsync finishes; GetDamageEstimateDetails searches it
        /// by estimate Id.
        /// </summary>
        private IEnumerable<DamageEstimate>? _damageEstimates;
        private IEnumerable<ExtraFilter>? _extraFilters;
        private IEnumerable<Attention>? _attentions;
        public DamageEstimatesComparisonViewModel(IDossierService dossierService)
        {
            _dossierService = dossierService;
        }
        public IEnumerable<DamageEstimate>? DamageEstimates { get { return _damageEstimates; } }
        public IEnumerable<ExtraFilter>? ExtraFilters { get { return _extraFilters; } }
        public IEnumerable<Attention>? Attentions { get { return _attentions; } }
        /// <summary>
        /// Set by the caller and read only by DiscardDossier; nothing here resets it, so it stays
        /// in place for any later discard.
        /// </summary>
        public string? RejectedReason { get; set; }

        /// <summary>
        /// Filter and attention lists are fetched on every call, not cached. The three calls run
        /// one after another.
        /// </summary>
        public async Task RetrieveDamageEstimatesAsync(string parentDossierId)
        {
            // Each await completes before the next starts, so if one call throws, the lists
            // assigned after it keep their previous values.
            _extraFilters = await _dossierService.GetExtraFilters();
            _attentions = await _dossierService.GetAttentions();
            _damageEstimates= await _dossierService.GetDamageEstimates(parentDossierId);
        }
        public async Task<StringJsonResult?> AuthorizeDamageEstimate(string dossierId)
        {
            return await _dossierService.AuthorizeDamageEstimate(dossierId);
        }
        /// <summary>
        /// Throws if the estimates are not loaded or no estimate has the given id.
        /// </summary>
        public IEnumerable<DamageEstimate.EstimateDetail> GetDamageEstimateDetails(string damageEstimateId)
        {
            // If several estimates share the Id, the first in enumeration order supplies the
            // details.
            return _damageEstimates.FirstOrDefault(e => e.Id == damageEstimateId).EstimateDetails;
        }
        public async Task<StringJsonResult?> ChooseDamageEstimateWithAuthority(string dossierId)
        {
            // Unlike DossiersViewModel, no single-estimate check happens here; the given id goes
            // to the service as is.
            return await _dossierService.ChooseDamageEstimateWithAuthority(dossierId);
        }
        public async Task<StringJsonResult?> RejectDossier(string dossierId, string reasonForReject)
        {
            return await _dossierService.RejectDossier(dossierId, reasonForReject);
        }
        public async Task<StringJsonResult?> UnlockDossier(string dossierId, string reasonForUnLock)
        {
            return await _dossierService.UnlockDossier(dossierId, reasonForUnLock);
        }
        /// <summary>
        /// Sends the RejectedReason property, not a parameter, so set it beforehand.
        /// </summary>
        public async Task<StringJsonResult?> DiscardDossier(string dossierId)
        {
            return await _dossierService.DiscardDossier(dossierId, RejectedReason);
        }
        public async Task<Base64FileResult?> PrintDamageEstimate(string dossierId)
        {
            return await _dossierService.GetDamageEstimateReport(dossierId);
        }
        public async Task<StringJsonResult?> UpdateExtraFilter(string dossierId, int extraFilter)
        {
            // The int is passed on as given; nothing here checks it against the loaded
            // ExtraFilters.
            return await _dossierService.UpdateExtraFilter(dossierId, extraFilter);
        }
        public async Task<StringJsonResult?> UpdateAttention(string dossierId, int attention)
        {
            return await _dossierService.UpdateAttention(dossierId, attention);
        }
        public async Task<StringJsonResult?> UpdateUnderAttention(string dossierId, bool underAttention)
        {
            // Sends a true or false flag through the service's UnderAttention call, unlike
            // UpdateAttention, which sends an attention value.
            return await _dossierService.UnderAttention(dossierId, underAttention);
        }
    }
}
