/*
 * Blazor page on the authorized root route for finding a dossier by number or by plate, filtering
 * dossier counters by repairer, and creating a new dossier. On initialization, and only when a
 * token exists, it clears the counters view model, resets the shared find state, then loads the
 * counters. Selecting or clearing a repairer writes FindDossiersState.RepairerId before reloading
 * the counters through the view model. Number search opens a detail page chosen by the user's
 * role. Plate search goes to the dossiers list only when the service reports at least one match.
 * Misses show an informational snackbar.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using sellavan.Client.AuthenticationStateProviders;
using sellavan.Client.Components;
using sellavan.Client.Services;
using sellavan.Client.ViewModels;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace sellavan.Client.Pages
{
    [Authorize]
    [Route("/")]
    public partial class Index : ComponentBase
    {
        #region Private Fields

        /// <summary>
        /// Shown as an info snackbar when a number or plate search finds nothing.
        /// </summary>
        private const string DOES_NOT_FINDED_DOSSIERS = "La ricerca non ha prodotto risultati";

        #endregion Private Fields

        #region Private Properties

        [Inject]
        private IDossiersCountersViewModel DossiersCountersViewModel { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private IFindDossiersState FindDossiersState { get; set; }

        [Inject]
        private TokenAuthenticationStateProvider TokenAuthenticationStateProvider { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private IDossierService DossierService { get; set; }

        #endregion Private Properties

        #region Methods

        protected override async Task OnInitializedAsync()
        {
            var token = await TokenAuthenticationStateProvider.GetTokenAsync();
            // Without a token, the page skips clearing and loading, so the view model keeps
            // whatever data it already held.
            if (token != null)
            {
                DossiersCountersViewModel.ClearData();

                FindDossiersState.Initialize();

                await LoadData();
            }
        }

        private async Task FindDossierByNumber()
        {
            var dossier = await DossiersCountersViewModel.FindDossierByNumber();
            if (dossier != null)
            {
                // The role checks run in order: a location user gets the location page even if
                // also a supervisor viewer, and anyone matching neither goes to the standard
                // detail page.
                if (TokenAuthenticationStateProvider.IsLocation())
                {
                    NavigationManager.NavigateTo($"/dossierforlocation/{dossier.DossierInfo.Id}");
                }
                else if (TokenAuthenticationStateProvider.IsSupervisorViewer())
                {
                    NavigationManager.NavigateTo($"/dossierdetailforviewer/{dossier.DossierInfo.Id}");
                }
                else
                {
                    NavigationManager.NavigateTo($"/DossierDetail/{dossier.DossierInfo.Id}");
                }
            }
            else
            {
                Snackbar.Add(DOES_NOT_FINDED_DOSSIERS, Severity.Info);
            }
        }

        private async Task FindDossierByNumber(KeyboardEventArgs e)
        {
            // Only the Enter key starts the search; the comparison is ordinal, so other key codes
            // are ignored.
            if (string.Equals(e.Code, "Enter"))
            {
                await FindDossierByNumber();
            }
        }

        private async Task FindDossierByPlate()
        {
            // A blank or whitespace plate returns silently, with no request and no message.
            if (!string.IsNullOrWhiteSpace(FindDossiersState.Plate))
            {
                var request = new GetDossiersByPlateRequestModel
                {
                    Plate = FindDossiersState.Plate
                };

                var dossiersWithTotalCount = await DossierService.GetDossiers(request);
                // A null response and a zero total both count as no results.
                if (dossiersWithTotalCount != null && dossiersWithTotalCount.TotalCount > 0)
                {
                    NavigationManager.NavigateTo($"/dossiers");
                }
                else
                {
                    Snackbar.Add(DOES_NOT_FINDED_DOSSIERS, Severity.Info);
                }
            }
        }

        private async Task FindDossierByPlate(KeyboardEventArgs e)
        {
            if (string.Equals(e.Code, "Enter"))
            {
                await FindDossierByPlate();
            }
        }

        private async Task FindDossierByRepairer(int repairerId)
        {
            FindDossiersState.RepairerId = repairerId;

            await LoadData();
        }

        private async Task CreateDossier()
        {
            var dossierId = await DossiersCountersViewModel.CreateDossier();
            // Navigation happens only for a non-blank id that also differs from the compared
            // value; otherwise the method returns with no message.
            if (!string.IsNullOrWhiteSpace(dossierId) && !string.Equals(dossierId, "00000000-0000-0000-0000-000000000000"))
            {
                NavigationManager.NavigateTo($"/dossierforlocation/{dossierId}");
            }
        }

        /// <summary>
        /// Declared async void, so whoever raises it cannot await the reload or observe its
        /// exceptions.
        /// </summary>
        private async void OnRepairerSelected(Repairer repairer)
        {
            await FindDossierByRepairer(repairer.Id);
        }

        private async Task OnRepairersClearButtonClicked()
        {
            // Clearing resets the repairer id to 0 and reloads, the counterpart of
            // OnRepairerSelected.
            FindDossiersState.RepairerId = 0;

            await LoadData();
        }

        private async Task LoadData()
        {
            // The first render shows the current state while counters load; the second shows the
            // retrieved counters once the await completes.
            StateHasChanged();
            await DossiersCountersViewModel.RetrieveDossierCountersAsync();
            StateHasChanged();
        }

        #endregion Methods

        #region Private Fields

        /// <summary>
        /// Both breadcrumb entries link to the root route.
        /// </summary>
        private readonly List<BreadcrumbItem> _items = new()
        {
            new BreadcrumbItem("Home", href: "/"),
            new BreadcrumbItem("Pratiche", href: "/")
        };

        #endregion Private Fields
    }
}
