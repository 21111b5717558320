/*
 * Drives the statistics page. On start it loads the repairers and then the counters of the view
 * model's period. Each download asks the view model for a Base64 Excel file and hands it to the
 * download service under a name. The report, extra-filter and invoice downloads use the view
 * model's DateFrom and DateTo, while the summary uses the chosen month and year. The private
 * fields hold the page's current selections.
 */
using sellavan.Client.Services;
using sellavan.Client.ViewModels;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace sellavan.Client.Pages
{
    /// <summary>
    /// Monthly counters of a period and the reports to download.
    /// </summary>
    public partial class Statistics : ComponentBase
    {
        [Inject] private IStatisticViewModel StatisticViewModel { get; set; } = null!;
        [Inject] private IDownloadFileService DownloadFileService { get; set; } = null!;

        /// <summary>
        /// These are the file names of the per-type report. DownloadReport indexes this dictionary
        /// directly, so a selected type with no entry here throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<StatisticType, string> StatisticTypes = new()
        {
            { StatisticType.Opened, "Pratiche aperte" },
            { StatisticType.DevelopedByAuthority, "Lavorate dall'authority" },
            { StatisticType.AssignedByLocation, "Inviate dai centri" },
            { StatisticType.Validated, "Validate" },
            { StatisticType.Closed, "Chiuse" },
            { StatisticType.Invoiced, "Fatturate" },
            { StatisticType.Late, "In ritardo" },
            { StatisticType.Suppliers, "Fornitori" },
            { StatisticType.PartsOrders, "Ordini ricambi" },
            { StatisticType.Details, "Righe preventivo" },
            { StatisticType.WithOrders, "Pratiche con ordini" },
            { StatisticType.Agreements, "Ordini concordati" }
        };

        private readonly List<BreadcrumbItem> _items = new()
        {
            new BreadcrumbItem("Home", href: "/"),
            new BreadcrumbItem("Statistiche", href: null, disabled: true)
        };

        private StatisticType _type = StatisticType.Opened;
        /// <summary>
        /// A value of 0 means no repairer is chosen, and DownloadReport then calls the GetStatistic
        /// overload that takes no repairer id.
        /// </summary>
        private int _repairerId;
        private SummaryStatisticType _summaryType = SummaryStatisticType.TotalsSummary;
        /// <summary>
        /// Month and year start from today's date and feed only the summary download.
        /// </summary>
        private int _month = DateTime.Today.Month;
        private int _year = DateTime.Today.Year;
        private int _extraFilterId;
        private bool _extended;

        protected override async Task OnInitializedAsync()
        {
            // The repairers are awaited before the counters, one after the other. Blazor may
            // render the page once before both have finished.
            await StatisticViewModel.RetrieveRepairersAsync();
            await RetrieveCounters();
        }

        private async Task RetrieveCounters() => await StatisticViewModel.RetrieveStatisticDossiersCountersAsync();

        /// <summary>
        /// Every download is saved as the given name plus ".xlsx", with the Excel content type. For
        /// example, the invoice report becomes Fatture.xlsx.
        /// </summary>
        private async Task Download(Base64FileResult file, string name) =>
            await DownloadFileService.DownloadFile(file.Base64String, name + ".xlsx", DownloadContentType.excel);

        private async Task DownloadReport()
        {
            var file = _repairerId == 0
                ? await StatisticViewModel.GetStatistic(_type, StatisticViewModel.DateFrom, StatisticViewModel.DateTo)
                : await StatisticViewModel.GetStatistic(_type, StatisticViewModel.DateFrom, StatisticViewModel.DateTo, _repairerId);
            await Download(file, StatisticTypes[_type]);
        }

        private async Task DownloadSummary() =>
            await Download(await StatisticViewModel.GetStatistic(_summaryType, _month, _year), $"Riepilogo_{_month}_{_year}");

        private async Task DownloadByExtraFilter() =>
            await Download(await StatisticViewModel.GetStatisticByExtraFilter(_extraFilterId, StatisticViewModel.DateFrom, StatisticViewModel.DateTo, _extended), "Filtro");

        private async Task DownloadInvoiceReport() =>
            await Download(await StatisticViewModel.GetInvoiceReport(StatisticViewModel.DateFrom, StatisticViewModel.DateTo), "Fatture");
    }
}
