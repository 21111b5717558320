/*
 * Lists dossiers in a server-paged table. With StatusLabel in the route it shows a status
 * counter's dossiers; otherwise it uses the search state set on the home page. Parameters go into
 * the view model and the shared state before the table reloads, and ServerReload picks them up
 * through RetrieveDossiersAsync. Row actions call the view model and report through ShowResult,
 * which reloads the current page on success. Actions that need a reason ask for it first and stop
 * on cancel.
 */
using System.Net;
using sellavan.Client.AuthenticationStateProviders;
using sellavan.Client.Components;
using sellavan.Client.Services;
using sellavan.Client.ViewModels;
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace sellavan.Client.Pages
{
    /// <summary>
    /// The dossiers of a counter (its status), of the plate searched on the home page, or of the
    /// repairer picked there.
    /// </summary>
    public partial class Dossiers : ComponentBase
    {
        [Inject] private IDossiersViewModel DossiersViewModel { get; set; } = null!;
        [Inject] private IFindDossiersState FindDossiersState { get; set; } = null!;
        [Inject] private TokenAuthenticationStateProvider TokenAuthenticationStateProvider { get; set; } = null!;
        [Inject] private IDownloadFileService DownloadFileService { get; set; } = null!;
        [Inject] private IDialogService DialogService { get; set; } = null!;
        [Inject] private NavigationManager NavigationManager { get; set; } = null!;
        [Inject] private ISnackbar Snackbar { get; set; } = null!;

        /// <summary>
        /// The counter's label, URL-encoded.
        /// </summary>
        [Parameter] public string? StatusLabel { get; set; }
        [Parameter] public int Status { get; set; }

        private readonly List<BreadcrumbItem> _items = new()
        {
            new BreadcrumbItem("Home", href: "/"),
            new BreadcrumbItem("Pratiche", href: null, disabled: true)
        };

        private int _pageSize = 10;
        /// <summary>
        /// The choices offered for rows per page; the default of 10 is the first of them.
        /// </summary>
        private readonly int[] _pageSizeOption = new int[] { 10, 20, 30 };
        private MudTable<DossierInfo> _table = null!;

        /// <summary>
        /// Without a label the title is the searched plate in upper case; a null plate leaves just
        /// "Targa ".
        /// </summary>
        private string Title => StatusLabel != null ? WebUtility.UrlDecode(StatusLabel) : $"Targa {FindDossiersState.Plate?.ToUpper()}";

        protected override async Task OnParametersSetAsync()
        {
            // Set on every parameter change, before the reload, so the next page request uses the
            // new status.
            DossiersViewModel.DossierStatus = Status;
            if (StatusLabel != null)
            {
                // A counter lists its status, and the repairer picked on the home page; a plate or
                // number typed before does not apply.
                FindDossiersState.Plate = "";
                FindDossiersState.DossierNumber = "";
            }
            // _table is null until the table has rendered and set its reference; on the first pass
            // the table requests its own first page when it renders.
            if (_table != null)
            {
                await _table.ReloadServerData();
            }
        }

        private async Task<TableData<DossierInfo>> ServerReload(TableState state, CancellationToken cancellationToken)
        {
            // The table counts pages from 0, the back end from 1.
            await DossiersViewModel.RetrieveDossiersAsync(state.Page + 1, state.PageSize);
            var dossiers = DossiersViewModel.DossiersPagedList;
            // A null list shows an empty table with a total of 0.
            return new TableData<DossierInfo> { Items = dossiers ?? Enumerable.Empty<DossierInfo>(), TotalItems = dossiers?.TotalCount ?? 0 };
        }

        private async Task ToExcel()
        {
            var file = await DossiersViewModel.GetDossiersFile();
            await DownloadFileService.DownloadFile(file.Base64String, "Pratiche.xlsx", DownloadContentType.excel);
        }

        /// <summary>
        /// Each role opens its own detail page, as a number search on the home page does.
        /// </summary>
        private void GotoDossier(DossierInfo dossier)
        {
            // The checks run in order, so a user who has both the Location and SupervisorViewer
            // roles goes to the location page.
            if (TokenAuthenticationStateProvider.IsLocation())
                NavigationManager.NavigateTo($"/dossierforlocation/{dossier.Id}");
            else if (TokenAuthenticationStateProvider.IsSupervisorViewer())
                NavigationManager.NavigateTo($"/dossierdetailforviewer/{dossier.Id}");
            else
                NavigationManager.NavigateTo($"/dossierdetail/{dossier.Id}");
        }

        private async Task ShowEstimate(DossierInfo dossier)
        {
            // Looked up by dossier number, not id. Null means there is no approved or received
            // estimate.
            var details = await DossiersViewModel.GetEstimateDetails(dossier.Number);
            if (details == null)
            {
                Snackbar.Add("Nessun preventivo approvato o ricevuto.", Severity.Info);
                return;
            }
            var parameters = new DialogParameters
            {
                { nameof(DamageEstimateDetailsDialogComponent.Details), details },
                { nameof(DamageEstimateDetailsDialogComponent.DossierNumber), dossier.Number },
                { nameof(DamageEstimateDetailsDialogComponent.Plate), dossier.VehiclePlate }
            };
            DialogService.Show<DamageEstimateDetailsDialogComponent>($"Preventivo ({dossier.Number} - {dossier.VehiclePlate})", parameters,
                new DialogOptions { MaxWidth = MaxWidth.ExtraLarge, FullWidth = true, CloseButton = true, CloseOnEscapeKey = true });
        }

        /// <summary>
        /// Shows the outcome of an action and reloads the list when it succeeded.
        /// </summary>
        private async Task ShowResult(StringJsonResult? result, string success)
        {
            if (result != null && !string.IsNullOrWhiteSpace(result.Result))
            {
                Snackbar.Add(result.Result, Severity.Error);
                return;
            }
            Snackbar.Add(success, Severity.Success);
            // ReloadServerData asks ServerReload for the current page again.
            await _table.ReloadServerData();
        }

        private async Task Authorize(DossierInfo dossier) =>
            await ShowResult(await DossiersViewModel.AuthorizeDossier(dossier.Id), "Preventivo autorizzato.");

        private async Task SendToAuthority(DossierInfo dossier) =>
            await ShowResult(await DossiersViewModel.ChooseDamageEstimateWithAuthority(dossier.Id), "Preventivo inviato all'authority.");

        private async Task Reject(DossierInfo dossier)
        {
            var reason = await ReasonDialogComponent.AskAsync(DialogService, "Motivo del rifiuto");
            // A confirm with nothing typed also yields null, because the dialog's field starts
            // null, and is handled as a cancel.
            if (reason != null)
                await ShowResult(await DossiersViewModel.RejectDossier(dossier.Id, reason), "Pratica rifiutata.");
        }

        private async Task Unlock(DossierInfo dossier)
        {
            var reason = await ReasonDialogComponent.AskAsync(DialogService, "Motivo dello sblocco");
            if (reason != null)
                await ShowResult(await DossiersViewModel.UnlockDossier(dossier.Id, reason), "Preventivo sbloccato.");
        }

        private async Task Print(DossierInfo dossier)
        {
            var file = await DossiersViewModel.PrintDamageEstimate(dossier.Id);
            // A missing or empty file is reported as no estimate rather than downloaded.
            if (string.IsNullOrEmpty(file?.Base64String))
            {
                Snackbar.Add("Nessun preventivo approvato o ricevuto.", Severity.Info);
                return;
            }
            await DownloadFileService.DownloadFile(file.Base64String, $"Preventivo_{dossier.Number}.pdf", DownloadContentType.pdf);
        }

        private async Task Clone(DossierInfo dossier)
        {
            // A blank id means the clone failed. Otherwise the new dossier opens on the supervisor
            // detail route, whatever the user's role.
            var cloneId = await DossiersViewModel.CloneDossierForSupervisor(dossier.Id);
            if (string.IsNullOrWhiteSpace(cloneId))
            {
                Snackbar.Add("Pratica non clonata.", Severity.Error);
                return;
            }
            NavigationManager.NavigateTo($"/dossierdetail/{cloneId}");
        }
    }
}
