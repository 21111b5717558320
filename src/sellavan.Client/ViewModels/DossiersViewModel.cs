/*
 * Builds the dossier list, export and estimate actions for the client on top of IDossierService.
 * The search mode comes from the shared IFindDossiersState (plate, repairer or neither), and the
 * page size and number come from the caller. The same three-way choice is used for both the paged
 * list and the file export. The authorize, choose and unlock actions first resolve a parent
 * dossier to its single damage estimate through GetTheOnlyOneDamageEstimate and act on that
 * estimate's DossierId. Without exactly one estimate, they return a fixed refusal message instead
 * of calling the service.
 */
using sellavan.Client.Services;
using sellavan.Shared.Helpers;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;
using static sellavan.Shared.Models.DossierDetail;
using static sellavan.Shared.Models.DossierDetail.DamageEstimate;
using System.Net.Http.Json;

namespace sellavan.Client.ViewModels
{
    public class DossiersViewModel : IDossiersViewModel
    {
        private readonly IDossierService _dossierService;
        private readonly IFindDossiersState _findDossiersState;

        /// <summary>
        /// Holds the last page loaded by RetrieveDossiersAsync. It is null before the first load
        /// and after any load whose service call returned null.
        /// </summary>
        private PagedList<DossierInfo> _dossierPagedList;

        public DossiersViewModel(IDossierService httpClient, IFindDossiersState findDossiersState)
        {
            _dossierService = httpClient;
            _findDossiersState = findDossiersState;
        }

        /// <summary>
        /// Status filter used by the repairer and default searches and by their file exports. The
        /// plate search and plate export never send it.
        /// </summary>
        public int DossierStatus { get; set; }

        public PagedList<DossierInfo> DossiersPagedList => _dossierPagedList;

        /// <summary>
        /// Builds one of three request models from the search state, awaits the matching
        /// GetDossiers overload, and replaces the cached page with the result.
        /// </summary>
        public async Task RetrieveDossiersAsync(int pageNumber, int pageSize)
        {
            DossiersWithTotalCount? dosCount = null;
            switch (_findDossiersState.SearchBy)
            {
                // A plate search sends only the plate and the paging values, so DossierStatus has
                // no effect here.
                case IFindDossiersState.enSearchBy.plate:
                    GetDossiersByPlateRequestModel dosByPlateReq = new GetDossiersByPlateRequestModel()
                    {
                        Plate = _findDossiersState.Plate,
                        PageNumber = pageNumber,
                        PageSize = pageSize,

                    };
                    dosCount = await _dossierService.GetDossiers(dosByPlateReq);

                    break;
                case IFindDossiersState.enSearchBy.repairer:
                    GetDossiersByRepairerRequestModel getDossiersReq = new GetDossiersByRepairerRequestModel()
                    {
                        RepairerId = _findDossiersState.RepairerId,
                        PageNumber = pageNumber,
                        PageSize = pageSize,
                        Status = DossierStatus,
                    };
                    dosCount = await _dossierService.GetDossiers(getDossiersReq);

                    break;

                // Covers every SearchBy value other than plate and repairer, filtering by status
                // alone.
                default:

                    GetDossiersRequestModel getDossiersRequestModel = new GetDossiersRequestModel()
                    {
                        Status = DossierStatus,
                        PageNumber = pageNumber,
                        PageSize = pageSize,
                    };
                    dosCount = await _dossierService.GetDossiers(getDossiersRequestModel);
                    break;
            }

            // The page numbers are passed through exactly as the caller gave them. For example,
            // page 2 of size 20 with TotalCount 45 wraps the returned dossiers together with 45, 2
            // and 20.
            if (dosCount != null)
            {
                _dossierPagedList = new PagedList<DossierInfo>(
                dosCount.Dossiers,
                dosCount.TotalCount,
                pageNumber,
                pageSize);
            }
            else
            {
                // A null service result clears the previous page rather than keeping stale data
                // visible.
                _dossierPagedList = null;
            }

        }

        /// <summary>
        /// Picks the export request with the same SearchBy branches as RetrieveDossiersAsync but
        /// without paging values, so the export is not limited to the current page.
        /// </summary>
        public async Task<Base64FileResult> GetDossiersFile()
        {
            switch (_findDossiersState.SearchBy)
            {
                case IFindDossiersState.enSearchBy.plate:
                    GetDossiersFileByPlateRequestModel fileByPlateRequestModel = new GetDossiersFileByPlateRequestModel()
                    {
                        Plate = _findDossiersState.Plate
                    };
                    return await _dossierService.GetDossiersFile(fileByPlateRequestModel);

                case IFindDossiersState.enSearchBy.repairer:
                    GetDossiersFileByRepairerRequestModel fileByRepairerRequest = new GetDossiersFileByRepairerRequestModel()
                    {
                        DossierStatus = DossierStatus,
                        RepairerId = _findDossiersState.RepairerId
                    };
                    return await _dossierService.GetDossiersFile(fileByRepairerRequest);

                default:
                    GetDossiersFileRequestModel request = new GetDossiersFileRequestModel()
                    {
                        DossierStatus = DossierStatus
                    };
                    return await _dossierService.GetDossiersFile(request);
            }
        }

        /// <summary>
        /// Returns null both when no estimate comes back and when the returned estimate has no
        /// details.
        /// </summary>
        public async Task<IEnumerable<EstimateDetail>?> GetEstimateDetails(int dossierNumber)
        {
            var damageEstimate = await _dossierService.GetApprovedOrSingleReceivedDamageEstimate(dossierNumber);
            return damageEstimate?.EstimateDetails;
        }

        public async Task<string> CloneDossierForSupervisor(string dossierId) => await _dossierService.CloneDossierForSupervisor(dossierId);

        /// <summary>
        /// Authorizes through the parent's only damage estimate, sending that estimate's DossierId
        /// rather than the parent id.
        /// </summary>
        public async Task<StringJsonResult> AuthorizeDossier(string dossierParentId)
        {
            var theOnlyOneDamageEstimate = await GetTheOnlyOneDamageEstimate(dossierParentId);
            if (theOnlyOneDamageEstimate != null)
            {
                return await _dossierService.AuthorizeDamageEstimate(theOnlyOneDamageEstimate.DossierId);
            }
            else
            {
                return new StringJsonResult() { Result = "Operazione non consentita" };
            }
        }

        public async Task<StringJsonResult> ChooseDamageEstimateWithAuthority(string dossierParentId)
        {
            var theOnlyOneDamageEstimate = await GetTheOnlyOneDamageEstimate(dossierParentId);
            if (theOnlyOneDamageEstimate != null)
            {
                return await _dossierService.ChooseDamageEstimateWithAuthority(theOnlyOneDamageEstimate.DossierId);
            }
            else
            {
                return new StringJsonResult() { Result = "Operazione non consentita" };
            }
        }

        /// <summary>
        /// Unlike the other actions, this sends the parent id straight to the service with no
        /// single-estimate check.
        /// </summary>
        public async Task<StringJsonResult> RejectDossier(string dossierParentId, string reasonForReject)
        {
            return await _dossierService.RejectDossier(dossierParentId, reasonForReject);
        }

        /// <summary>
        /// Requires exactly one damage estimate, as AuthorizeDossier does, and forwards the reason
        /// unchanged.
        /// </summary>
        public async Task<StringJsonResult> UnlockDossier(string dossierParentId, string reasonForUnLock)
        {
            var theOnlyOneDamageEstimate = await GetTheOnlyOneDamageEstimate(dossierParentId);
            if (theOnlyOneDamageEstimate != null)
            {
                return await _dossierService.UnlockDossier(theOnlyOneDamageEstimate.DossierId, reasonForUnLock);
            }
            else
            {
                return new StringJsonResult() { Result = "Operazione non consentita" };
            }
        }

        public async Task<Base64FileResult> PrintDamageEstimate(string dossierId)
        {
            return await _dossierService.GetDamageEstimateReport(dossierId);
        }


        /// <summary>
        /// Returns an estimate only when the service yields exactly one. Zero estimates, two or
        /// more, or a null result all give null, which the callers above turn into the refusal
        /// message.
        /// </summary>
        public async Task<DamageEstimate?> GetTheOnlyOneDamageEstimate(string dossierParentId)
        {
            var damageEstimates = await _dossierService.GetDamageEstimates(dossierParentId);
            if (damageEstimates != null && damageEstimates.Count() == 1)
            {
                return damageEstimates.FirstOrDefault();
            }

            return null;
        }

    }
}
