/*
 * Loads a dossier's detail together with earlier damage estimates for the same vehicle plate, and
 * passes dossier actions on to the service. Initialize clears the detail, the rejection reason and
 * the estimates; RetrieveDossierDetailAsync fills them. CarReadyForPickup, RejectDossier and
 * SaveDossierDetailForSupervisor read the loaded detail, so they need a successful retrieval
 * first, while AssignDossier and UpdateOnRent take their inputs as arguments.
 */
using sellavan.Client.AuthenticationStateProviders;
using sellavan.Client.Services;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;
using System.Runtime.CompilerServices;

namespace sellavan.Client.ViewModels
{
    public class DossierDetailViewModel: IDossierDetailViewModel
    {
        private readonly IDossierService _dossierService;
        private readonly TokenAuthenticationStateProvider _authenticationStateProvider;

        /// <summary>
        /// Null until a retrieval returns a detail, and again after Initialize.
        /// </summary>
        private DossierDetail? _dossierDetail=null;

        public DossierDetailViewModel(IDossierService dossierService, TokenAuthenticationStateProvider authenticationStateProvider)
        {
            _dossierService = dossierService;
            _authenticationStateProvider = authenticationStateProvider;
        }
        public DossierDetail? DossierDetail { get { return _dossierDetail; } }

        public async Task RetrieveDossierDetailAsync(string dossierId)
        {
            // HistoricalEstimates is not cleared here, so when the detail is null or the plate is
            // blank it keeps its previous value.
            _dossierDetail = await _dossierService.GetDossierDetail(dossierId);
            //Managing if dossier vehicle plate is empty
            if (_dossierDetail != null && !string.IsNullOrWhiteSpace(_dossierDetail.DossierVehicle.Plate))
            {
                HistoricalEstimates = await _dossierService.GetHistoricalEstimates(_dossierDetail.DossierVehicle.Plate);
                if(HistoricalEstimates != null )
                {
                    // Removes the current dossier from its plate's history by DossierNumber;
                    // example: estimates for dossiers 10 and 11 with current dossier 11 leave only
                    // 10.
                    HistoricalEstimates = HistoricalEstimates.Where(e=>e.DossierNumber!=_dossierDetail.DossierInfo.DossierNumber);
                }
            }
        }
        public async Task<string> AssignDossier(AssignDossierRequestModel model)
        {
            return await _dossierService.AssignDossier(model);
        }
        public async Task<string> CarReadyForPickup()
        {
            // The pickup time is the client's local clock at the moment of the call.
            return await _dossierService.CarReadyForPickup(_dossierDetail.DossierInfo.Id, DateTime.Now);
        }
        public async Task<StringJsonResult?> RejectDossier()
        {
            // Sends ReasonForReject as the caller set it; it is an empty string after Initialize.
            return await _dossierService.RejectDossier(_dossierDetail.DossierInfo.Id, ReasonForReject);
        }
        public void Initialize()
        {
            _dossierDetail = null;
            ReasonForReject = "";
            HistoricalEstimates = null;
        }
        public async Task<StringJsonResult?> SaveDossierDetailForSupervisor()
        {
            // Sends the note, kilometers, ARF_Code and dossier type held on the loaded detail, so
            // edits made to those fields on DossierDetail are what gets saved.
            return await _dossierService.SaveDossierDetailForSupervisor(_dossierDetail.DossierInfo.Id, _dossierDetail.DossierInfo.Note, _dossierDetail.DossierVehicle.Km, _dossierDetail.DossierInfo.ARF_Code, _dossierDetail.DossierInfo.DossierType);
        }
        public IEnumerable<HistoricalDamageEstimate>? HistoricalEstimates { get; set; } 
        public string? ReasonForReject { get; set; }

        public async Task<StringJsonResult?> UpdateOnRent(string dossierId, bool onRent)
        {
            return await _dossierService.UpdateOnRent(dossierId, onRent);
        }
    }
}
