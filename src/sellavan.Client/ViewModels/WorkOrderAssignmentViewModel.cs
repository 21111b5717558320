/*
 * Supplies the repairers for assigning a dossier's work order, with a case-insensitive name
 * filter, a selection set and auction deadline settings. Initialize clears every value to null or
 * false, so RetrieveRepairersAsync must run before Repairers or SelectedRepairers hold data again.
 */
using sellavan.Client.Services;
using sellavan.Shared.Models;
using System.Net.Http.Json;

namespace sellavan.Client.ViewModels
{
    public class WorkOrderAssignmentViewModel : IWorkOrderAssignmentViewModel
    {
        private readonly IDossierService _dossierService;

        private IEnumerable<Repairer> _repairers;
        private HashSet<Repairer> _selectedRepairers = new HashSet<Repairer>();

        public WorkOrderAssignmentViewModel(IDossierService dossierService)
        {
            _dossierService = dossierService;
        }


        public void Initialize()
        {
            _repairers = null;
            _selectedRepairers = null;
            AuctionDeadline = false;
            AuctionExpirationDateTime = null;
            RepairerNameFilter = null;
        }

        /// <summary>
        /// Re-filters on every read. A filter of "shop" matches a repairer named "Body Shop A"
        /// because both sides are lowercased. An empty or whitespace-only filter returns the full
        /// list.
        /// </summary>
        public IEnumerable<Repairer> Repairers
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(RepairerNameFilter))
                {
                    return _repairers.Where(e => e.Name.ToLower().Contains(RepairerNameFilter.ToLower()));
                }
                else
                {
                    return _repairers;
                }
            }
        }

        public HashSet<Repairer> SelectedRepairers { get => _selectedRepairers; set => _selectedRepairers = value; }
        public DateTime? AuctionExpirationDateTime { get; set; }

        public bool AuctionDeadline { get; set; }

        /// <summary>
        /// Starts an empty selection before awaiting the load, so selections from a previous
        /// dossier never carry over.
        /// </summary>
        public async Task RetrieveRepairersAsync(string dossierId)
        {
            _selectedRepairers = new HashSet<Repairer>();
            _repairers = await _dossierService.GetRepairersToAssignWorkOrder(dossierId);
        }

        public string? RepairerNameFilter { get; set; }
    }
}
