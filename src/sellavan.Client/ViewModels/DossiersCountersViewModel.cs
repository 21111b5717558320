/*
 * Supplies dossier counters and quick dossier actions. RetrieveDossierCountersAsync reads the
 * shared find-dossiers state: when searching by repairer it requests that repairer's counters,
 * otherwise the general ones. FindDossierByNumber parses DossierNumberSearchField and looks up a
 * dossier only for a positive number. CanCreateNewDossier depends on the authentication provider's
 * location check, and ClearData drops the loaded counters.
 */
using sellavan.Client.AuthenticationStateProviders;
using sellavan.Client.Services;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;

namespace sellavan.Client.ViewModels
{
    public class DossiersCountersViewModel : IDossiersCountersViewModel
    {
        private readonly IDossierService _dossierService;
        private readonly TokenAuthenticationStateProvider _authenticationStateProvider;
        private readonly IFindDossiersState _findDossiersState;

        private IEnumerable<IDossierCounter>? _dossierCounters;       
        public DossiersCountersViewModel(IDossierService dossierService, TokenAuthenticationStateProvider authenticationStateProvider, IFindDossiersState findDossiersState)
        {
            _dossierService = dossierService;
            _authenticationStateProvider = authenticationStateProvider;
            _findDossiersState= findDossiersState;            
        }
        public IEnumerable<IDossierCounter>? DossierCounters { get { return _dossierCounters; } }        
        public string DossierNumberSearchField { get; set; }
        public bool CanCreateNewDossier() => _authenticationStateProvider.IsLocation();

        public async Task<string> CreateDossier()
        {
            return await _dossierService.CreateDossier();
        }
        public async Task<DossierDetail?> FindDossierByNumber()
        {
            int dossierNumber = 0;
            // Example: "42" looks up dossier 42, while "0", "-5", "abc", blank or null return null
            // without a service call.
            if(int.TryParse(DossierNumberSearchField, out dossierNumber) && dossierNumber>0)
            {
                return await _dossierService.GetDossierDetail(dossierNumber);
            }
            return null;
        }
        public async Task RetrieveDossierCountersAsync()
        {
            // Any exception is swallowed, leaving _dossierCounters at its previous value, so a
            // failed load keeps old counters or none.
            try
            {
                if (_findDossiersState.SearchBy == IFindDossiersState.enSearchBy.repairer)
                {
                    _dossierCounters = await _dossierService.GetDossiersCountersByRepairer(new GetDossiersCountersByRepairerRequestModel()
                    {
                        RepairerId = _findDossiersState.RepairerId
                    }); ;
                }
                else
                {
                    _dossierCounters = await _dossierService.GetDossiersCounters();

                }
            }
            catch(Exception)
            {

            }
        }

        public void ClearData()
        {
            _dossierCounters = null;
        }
        
    }
}
