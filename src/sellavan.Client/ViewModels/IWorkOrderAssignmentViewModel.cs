/*
 * Declares repairer choice for a dossier: RetrieveRepairersAsync takes its id, SelectedRepairers
 * is a HashSet so each repairer appears once, and AuctionExpirationDateTime is nullable.
 */
using sellavan.Client.Services;
using sellavan.Shared.Helpers;
using sellavan.Shared.Models;
using System.Collections.Concurrent;

namespace sellavan.Client.ViewModels {
    public interface IWorkOrderAssignmentViewModel {
        void Initialize();
        IEnumerable<Repairer> Repairers { get; }
        HashSet<Repairer> SelectedRepairers { get; set; }
        Task RetrieveRepairersAsync(string dossierId);
        DateTime? AuctionExpirationDateTime { get; set; }
        bool AuctionDeadline { get; set; }
        string RepairerNameFilter { get; set; }
    }
}
