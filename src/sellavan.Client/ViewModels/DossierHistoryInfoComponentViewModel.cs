/*
 * Loads the history text for DossierId and counts its semicolon-separated sections into rows.
 */
using sellavan.Client.Services;

namespace sellavan.Client.ViewModels
{
    public class DossierHistoryInfoComponentViewModel : IDossierHistoryInfoComponentViewModel
    {
        private readonly IDossierService _dossierService;
        public DossierHistoryInfoComponentViewModel(IDossierService dossierService)
        {
            _dossierService = dossierService;
        }
        public string DossierId { get; set; }
        public string? DossierHistoryInfo { get; set; }
        public int rows { get; set; }
        public async Task RetrieveInfoAsync()
        {
            DossierHistoryInfo = await _dossierService.GetDossierHistoryInfo(DossierId);
            // Example: "a;b;c" gives 3 rows, and text with no semicolon, including an empty
            // string, gives 1; a null result leaves rows at its previous value.
            if (DossierHistoryInfo != null)
            {
                var sections = DossierHistoryInfo.Split(";");
                this.rows = sections.Length;
            }
        }
    }
}
