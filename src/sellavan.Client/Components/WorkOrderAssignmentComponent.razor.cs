/*
 * Loads the dossier's repairers each time parameters are set. The auction deadline is edited as
 * separate date and time fields, both backed by the one DateTime held by the view model. The
 * assignment goes out through the dossier detail view model. A blank reply counts as success,
 * shows a message and opens the dossier's detail page; any other text is shown as the error.
 */
using sellavan.Client.ViewModels;
using sellavan.Shared.HttpRequestModels;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace sellavan.Client.Components
{
    /// <summary>
    /// Assigns a dossier to the chosen repairers, with or without an auction deadline.
    /// </summary>
    public partial class WorkOrderAssignmentComponent : ComponentBase
    {
        [Inject]
        private IWorkOrderAssignmentViewModel WorkOrderAssignmentViewModel { get; set; } = null!;

        [Inject]
        private IDossierDetailViewModel DossierDetailViewModel { get; set; } = null!;

        [Inject]
        private NavigationManager NavigationManager { get; set; } = null!;

        [Inject]
        private ISnackbar Snackbar { get; set; } = null!;

        [Parameter]
        public string DossierId { get; set; } = null!;

        private bool _repairersLoaded;

        /// <summary>
        /// The date part of the deadline; the time part is kept.
        /// </summary>
        private DateTime? ExpirationDate
        {
            get => WorkOrderAssignmentViewModel.AuctionExpirationDateTime?.Date;
            // Setting the date keeps the current time, so picking a new day with 14:30 already set
            // gives that day at 14:30. Clearing the date clears the whole deadline, because a null
            // date makes the sum null.
            set => WorkOrderAssignmentViewModel.AuctionExpirationDateTime = value?.Date + (ExpirationTime ?? TimeSpan.Zero);
        }

        /// <summary>
        /// The time part of the deadline; without a date it applies to today.
        /// </summary>
        private TimeSpan? ExpirationTime
        {
            get => WorkOrderAssignmentViewModel.AuctionExpirationDateTime?.TimeOfDay;
            // Clearing the time sets midnight on the chosen date rather than clearing the
            // deadline.
            set => WorkOrderAssignmentViewModel.AuctionExpirationDateTime = (ExpirationDate ?? DateTime.Today) + (value ?? TimeSpan.Zero);
        }

        protected override async Task OnParametersSetAsync()
        {
            // The flag drops while repairers reload, so CanAssign stays false until
            // RetrieveRepairersAsync has finished.
            _repairersLoaded = false;
            WorkOrderAssignmentViewModel.Initialize();
            await WorkOrderAssignmentViewModel.RetrieveRepairersAsync(DossierId);
            _repairersLoaded = true;
        }

        /// <summary>
        /// Needs loaded repairers, at least one selected and, when a deadline is asked for, a
        /// deadline set. A null selection counts as none, because a null count compared with &gt; 0
        /// is false.
        /// </summary>
        private bool CanAssign() => _repairersLoaded
            && WorkOrderAssignmentViewModel.SelectedRepairers?.Count > 0
            && (!WorkOrderAssignmentViewModel.AuctionDeadline || WorkOrderAssignmentViewModel.AuctionExpirationDateTime != null);

        private async Task AssignDossier()
        {
            var result = await DossierDetailViewModel.AssignDossier(new AssignDossierRequestModel
            {
                DossierId = DossierId,
                Repairers = WorkOrderAssignmentViewModel.SelectedRepairers.ToList(),
                ExpirationDate = WorkOrderAssignmentViewModel.AuctionDeadline ? WorkOrderAssignmentViewModel.AuctionExpirationDateTime : null
            });

            if (string.IsNullOrWhiteSpace(result))
            {
                Snackbar.Add("Pratica affidata.", Severity.Success);
                NavigationManager.NavigateTo($"/dossierdetail/{DossierId}");
            }
            else
            {
                Snackbar.Add(result, Severity.Error);
            }
        }
    }
}
