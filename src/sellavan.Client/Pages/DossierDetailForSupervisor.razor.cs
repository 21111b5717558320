/*
 * Reads a dossier, its repairers' estimates and the latest parts order of each estimate's dossier,
 * then offers the supervisor's actions on them. Each action goes through the dossier or comparison
 * view model and reports through ShowResult, which shows the returned error text or the success
 * message and reloads everything after a success. Actions that need a reason ask for it in a
 * dialog first and do nothing when it is cancelled. ReadOnly combines the role with the route, so
 * the viewer route is read-only for any role.
 */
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
    /// A dossier as the supervisor handles it: its data, the repairers' estimates and their
    /// messages. For a supervisor viewer, whatever route reached it, the same page only shows.
    /// </summary>
    public partial class DossierDetailForSupervisor : ComponentBase
    {
        [Inject] private IDossierDetailViewModel DossierDetailViewModel { get; set; } = null!;
        [Inject] private IDamageEstimatesComparisonViewModel ComparisonViewModel { get; set; } = null!;
        [Inject] private IPartsOrderService PartsOrderService { get; set; } = null!;
        [Inject] private IDownloadFileService DownloadFileService { get; set; } = null!;
        [Inject] private IDialogService DialogService { get; set; } = null!;
        [Inject] private NavigationManager NavigationManager { get; set; } = null!;
        [Inject] private ISnackbar Snackbar { get; set; } = null!;
        [Inject] private TokenAuthenticationStateProvider TokenAuthenticationStateProvider { get; set; } = null!;

        [Parameter] public string DossierId { get; set; } = null!;

        /// <summary>
        /// Codes paired with their labels, in the same codes and order as the dashboard's dossier
        /// types.
        /// </summary>
        private static readonly (int Code, string Label)[] DossierTypes =
            [(1, "Carrozzeria"), (2, "Meccanica"), (7, "Cristalli"), (8, "Trasporto"), (3, "Gomme"), (10, "Garanzia")];

        private readonly List<BreadcrumbItem> _items = new()
        {
            new BreadcrumbItem("Home", href: "/"),
            new BreadcrumbItem("Dettaglio pratica", href: null, disabled: true)
        };

        /// <summary>
        /// Null until RetrieveDossierDetailAsync has filled the view model.
        /// </summary>
        private DossierDetail? Detail => DossierDetailViewModel.DossierDetail;

        /// <summary>
        /// The latest parts order of each repairer's dossier.
        /// </summary>
        private readonly Dictionary<string, PartsOrderInfo?> _orders = new();

        /// <summary>
        /// The route check is a case-insensitive search over the whole URI.
        /// </summary>
        private bool ReadOnly => TokenAuthenticationStateProvider.IsSupervisorViewer() || NavigationManager.Uri.Contains("/dossierdetailforviewer/", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// IsOnRent as the select shows it: 0 not set, 1 OnRent, 2 IDLE.
        /// </summary>
        private int OnRent => Detail!.DossierInfo.IsOnRent switch { null => 0, true => 1, false => 2 };

        protected override async Task OnParametersSetAsync()
        {
            // Initialize runs before each load, so moving to another dossier starts from fresh
            // view model state.
            DossierDetailViewModel.Initialize();
            await LoadAsync();
        }

        private async Task LoadAsync()
        {
            // The estimates must be read before the orders, because the order lookups walk the
            // estimate list.
            await DossierDetailViewModel.RetrieveDossierDetailAsync(DossierId);
            await ComparisonViewModel.RetrieveDamageEstimatesAsync(DossierId);
            // One order call per estimate, one after another; a null estimate list yields no
            // calls.
            foreach (var estimate in ComparisonViewModel.DamageEstimates ?? [])
            {
                // Keyed by the estimate's own dossier id. An estimate without an order stores
                // null.
                _orders[estimate.DossierId] = await PartsOrderService.GetOrderByDossierId(estimate.DossierId);
            }
        }

        /// <summary>
        /// A confirmation or rejection takes precedence over the send date; otherwise a sent
        /// estimate shows its date as dd/MM/yyyy.
        /// </summary>
        private static string EstimateState(DossierDetail.DamageEstimate estimate) => estimate.AuctionStatus switch
        {
            DossierDetail.AuctionStatus.EstimateConfirmed => "Preventivo autorizzato",
            DossierDetail.AuctionStatus.EstimateRejected => "Preventivo scartato",
            _ when estimate.AuctionEstimateSentDate != null => $"Preventivo inviato il {estimate.AuctionEstimateSentDate:dd/MM/yyyy}",
            _ => "Preventivo non ancora inviato"
        };

        /// <summary>
        /// Shows the outcome of an action; after a success the dossier is read again.
        /// </summary>
        private async Task ShowResult(StringJsonResult? result, string success)
        {
            // A null result or blank text counts as success.
            if (result != null && !string.IsNullOrWhiteSpace(result.Result))
            {
                Snackbar.Add(result.Result, Severity.Error);
                return;
            }
            Snackbar.Add(success, Severity.Success);
            // The reload reads the detail, the estimates and the orders again, so the page shows
            // the state after the action.
            await LoadAsync();
        }

        private async Task Save() =>
            await ShowResult(await DossierDetailViewModel.SaveDossierDetailForSupervisor(), "Pratica salvata.");

        /// <summary>
        /// Only 1 (OnRent) sends true; 0 (not set) and 2 (IDLE) both send false.
        /// </summary>
        private async Task UpdateOnRent(int value) =>
            await ShowResult(await DossierDetailViewModel.UpdateOnRent(DossierId, value == 1), "Pratica salvata.");

        private async Task UpdateExtraFilter(int value) =>
            await ShowResult(await ComparisonViewModel.UpdateExtraFilter(DossierId, value), "Pratica salvata.");

        private async Task UpdateAttention(int value) =>
            await ShowResult(await ComparisonViewModel.UpdateAttention(DossierId, value), "Pratica salvata.");

        private async Task UpdateUnderAttention(bool value) =>
            await ShowResult(await ComparisonViewModel.UpdateUnderAttention(DossierId, value), "Pratica salvata.");

        private async Task CarReadyForPickup()
        {
            // The call returns plain error text, which is wrapped so ShowResult handles it like
            // the others; null or blank means success.
            var error = await DossierDetailViewModel.CarReadyForPickup();
            await ShowResult(new StringJsonResult { Result = error }, "Auto pronta per il ritiro.");
        }

        private async Task Reject()
        {
            var reason = await ReasonDialogComponent.AskAsync(DialogService, "Motivo del rifiuto");
            if (reason == null)
                return;
            // The reason goes on the view model before RejectDossier, which takes it from there.
            DossierDetailViewModel.ReasonForReject = reason;
            await ShowResult(await DossierDetailViewModel.RejectDossier(), "Pratica rifiutata.");
        }

        private async Task Authorize(DossierDetail.DamageEstimate estimate) =>
            await ShowResult(await ComparisonViewModel.AuthorizeDamageEstimate(estimate.DossierId), "Preventivo autorizzato.");

        private async Task SendToAuthority(DossierDetail.DamageEstimate estimate) =>
            await ShowResult(await ComparisonViewModel.ChooseDamageEstimateWithAuthority(estimate.DossierId), "Preventivo inviato all'authority.");

        private async Task Unlock(DossierDetail.DamageEstimate estimate)
        {
            var reason = await ReasonDialogComponent.AskAsync(DialogService, "Motivo dello sblocco");
            if (reason != null)
                await ShowResult(await ComparisonViewModel.UnlockDossier(estimate.DossierId, reason), "Preventivo sbloccato.");
        }

        private async Task Discard(DossierDetail.DamageEstimate estimate)
        {
            var reason = await ReasonDialogComponent.AskAsync(DialogService, "Motivo dello scarto");
            if (reason == null)
                return;
            // Likewise, DiscardDossier takes the reason from RejectedReason, so it is set first.
            ComparisonViewModel.RejectedReason = reason;
            await ShowResult(await ComparisonViewModel.DiscardDossier(estimate.DossierId), "Preventivo scartato.");
        }

        private async Task Print(DossierDetail.DamageEstimate estimate)
        {
            var file = await ComparisonViewModel.PrintDamageEstimate(estimate.DossierId);
            // The file name carries the estimate's dossier number, not the page's dossier id.
            await DownloadFileService.DownloadFile(file.Base64String, $"Preventivo_{estimate.DossierNumber}.pdf", DownloadContentType.pdf);
        }

        private async Task OrderParts(DossierDetail.DamageEstimate estimate)
        {
            var parameters = new DialogParameters
            {
                { nameof(CreatePartsOrderDialogComponent.DossierId), estimate.DossierId },
                { nameof(CreatePartsOrderDialogComponent.RepairerId), estimate.RepairerId }
            };
            // Awaiting Result waits until the dialog closes, and the page reloads afterwards
            // whether or not an order was placed.
            await DialogService.Show<CreatePartsOrderDialogComponent>("Ordine ricambi", parameters,
                new DialogOptions { MaxWidth = MaxWidth.ExtraLarge, FullWidth = true, CloseButton = true, CloseOnEscapeKey = true }).Result;
            await LoadAsync();
        }

        private void ShowOrder(PartsOrderInfo order)
        {
            // Not awaited, so the page only shows the order and reloads nothing.
            DialogService.Show<PartsOrderDetailDialogComponent>($"Ordine {order.OrderId}",
                new DialogParameters { { nameof(PartsOrderDetailDialogComponent.OrderId), order.OrderId } },
                new DialogOptions { MaxWidth = MaxWidth.Large, FullWidth = true, CloseOnEscapeKey = true });
        }

        private void ShowOtherVehicleInfo()
        {
            // The plate goes to the dialog under the name "Plate", and the dialog gets an empty
            // title.
            DialogService.Show<OtherVehicleInfoDialogComponent>("", new DialogParameters { { "Plate", Detail!.DossierVehicle.Plate } },
                new DialogOptions { CloseOnEscapeKey = true });
        }
    }
}
