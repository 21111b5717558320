/*
 * Declares settable DossierId, DossierHistoryInfo and rows, plus a parameterless
 * RetrieveInfoAsync.
 */
using sellavan.Client.Services;

namespace sellavan.Client.ViewModels {
    public interface IDossierHistoryInfoComponentViewModel {
        string DossierId { get; set; }
        Task RetrieveInfoAsync();
        string DossierHistoryInfo { get; set; }
        int rows { get; set; }
    }
}
