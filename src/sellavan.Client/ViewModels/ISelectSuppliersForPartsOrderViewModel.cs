/*
 * Declares supplier choice for a dossier; SelectedSuppliers is a HashSet, so each Repairer is held
 * once.
 */
using sellavan.Client.Services;
using sellavan.Shared.Helpers;
using sellavan.Shared.Models;
using System.Collections.Concurrent;

namespace sellavan.Client.ViewModels {
    public interface ISelectSuppliersForPartsOrderViewModel {
        IEnumerable<Repairer> Suppliers { get; }
        HashSet<Repairer> SelectedSuppliers { get; set; }
        Task RetrieveSuppliersAsync(string dossierId);
        string RepairerNameFilter { get; set; }
    }
}
