/*
 * Declares a read-only Repairers list and a parameterless RetrieveRepairersAsync.
 */
using sellavan.Client.Services;
using sellavan.Shared.Models;

namespace sellavan.Client.ViewModels {
    public interface ISelectRepairerComponentViewModel {
        IEnumerable<Repairer> Repairers { get; }
        Task RetrieveRepairersAsync();
    }
}
