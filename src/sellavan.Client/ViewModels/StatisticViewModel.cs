/*
 * Retrieval methods await service calls and keep the results in private fields that the read-only
 * properties expose, while the report methods build a request model per call and pass the
 * service's nullable file result straight back without caching it. The DateFrom and DateTo
 * properties feed only the counters query; every report method takes its dates as arguments
 * instead. Repairers and extra filters come from two different services but are loaded together by
 * one method.
 */
using sellavan.Client.Services;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;
using static sellavan.Shared.Models.DossierDetail;
using System.Net.Http.Json;

namespace sellavan.Client.ViewModels
{
    /// <summary>
    /// Backs the statistics page: repairer and extra filter lists, dossier counters for a date
    /// range, and downloadable reports.
    /// </summary>
    public class StatisticViewModel : IStatisticViewModel
    {
        private readonly IStatisticService _statisticService;
        private readonly IDossierService _dossierService;
        /// <summary>
        /// These three fields stay null until their retrieval method completes, so the matching
        /// properties return null before then and callers must check before enumerating.
        /// </summary>
        private IEnumerable<Repairer> _repairers;
        private IEnumerable<ExtraFilter> _extrafilters;
        private IEnumerable<StatisticDossiersCounters> _statisticDossiersCounters;
        /// <summary>
        /// Both bounds default to the moment the view model is created, so the first counter query
        /// covers a single instant unless the user changes them.
        /// </summary>
        public DateTime? DateFrom { get; set; } = DateTime.Now;
        public DateTime? DateTo { get; set; } = DateTime.Now;

        public StatisticViewModel(IStatisticService statisticService, IDossierService dossierService)
        {
            _statisticService = statisticService;
            _dossierService = dossierService;
        }

        /// <summary>
        /// The collection is returned as stored, so it reflects whatever the statistic service
        /// returned on the last load.
        /// </summary>
        public IEnumerable<Repairer> Repairers => _repairers;

        public IEnumerable<ExtraFilter> ExtraFilters => _extrafilters;

        public IEnumerable<StatisticDossiersCounters> StatisticDossiersCounters => _statisticDossiersCounters;

        public string? FileToDownload { get; set; }

        /// <summary>
        /// Loads extra filters along with repairers; both are awaited in sequence, so a failure in
        /// the first leaves the filters unloaded.
        /// </summary>
        public async Task RetrieveRepairersAsync()
        {
            _repairers = await _statisticService.GetRepairers();
            _extrafilters = await _dossierService.GetExtraFilters();
        }

        /// <summary>
        /// Call this again after changing DateFrom or DateTo; the counters are not refreshed
        /// automatically when the properties change.
        /// </summary>
        public async Task RetrieveStatisticDossiersCountersAsync()
        {
            // The range comes from the view model's own properties rather than parameters, unlike
            // every report method below.
            GetStatisticsDossiersCountersRequestModel requestModel = new GetStatisticsDossiersCountersRequestModel()
            {
                DateFrom = DateFrom,
                DateTo = DateTo
            };
            // Each call replaces the previous counters with the service result, including null if
            // that is what the service returns.
            _statisticDossiersCounters = await _statisticService.GetStatisticsDossiersCounters(requestModel);
        }



        /// <summary>
        /// The overloads differ by target: a plain date range, a single repairer, or a month and
        /// year summary.
        /// </summary>
        public async Task<Base64FileResult?> GetStatistic(StatisticType type, DateTime? dateFrom, DateTime? dateTo)
        {
            // Only the type and the two dates are sent, so this report is not narrowed to any
            // repairer or extra filter.
            GetStatisticRequestModel getStatisticRequestModel = new GetStatisticRequestModel()
            {
                DateFrom = dateFrom,
                DateTo = dateTo,
                Type = type
            };
            return await _statisticService.GetStatistic(getStatisticRequestModel);
        }


        public async Task<Base64FileResult?> GetStatistic(StatisticType type, DateTime? dateFrom, DateTime? dateTo, int repairerId)
        {
            // Same fields as the plain overload plus RepairerId, but sent through a separate
            // service method.
            GetStatisticByRepairerRequestModel getStatisticRequestModel = new GetStatisticByRepairerRequestModel()
            {
                DateFrom = dateFrom,
                DateTo = dateTo,
                Type = type,
                RepairerId = repairerId,
            };
            return await _statisticService.GetStatisticByRepairer(getStatisticRequestModel);
        }


        public async Task<Base64FileResult?> GetStatistic(SummaryStatisticType type, int month, int year)
        {
            // Month and year are passed through unchecked, so their valid ranges are whatever the
            // service accepts.
            GetStatisticsDossiersSummaryRequestModel getStatisticsDossiersSummaryRequestModel = new GetStatisticsDossiersSummaryRequestModel()
            {
                Type = type,
                Month = month,
                Year = year
            };
            return await _statisticService.GetStatisticsDossiersSummary(getStatisticsDossiersSummaryRequestModel);
        }

        public async Task<Base64FileResult?> GetStatisticByExtraFilter(int extraFilter, DateTime? dateFrom, DateTime? dateTo, bool extended)
        {
            // The extended flag is forwarded as given; this method neither reads nor changes any
            // view model state.
            GetStatisticByExtraFilterModel getStatisticByExtraFilterModel = new GetStatisticByExtraFilterModel()
            {
                EtraFilterId = extraFilter,
                DateFrom = dateFrom,
                DateTo = dateTo,
                Extended = extended
            };
            return await _statisticService.GetStatisticByExtraFilter(getStatisticByExtraFilterModel);
        }

        public async Task<Base64FileResult?> GetInvoiceReport(DateTime? dateFrom, DateTime? dateTo)
        {
            // Only the date range is sent; the result is nullable like the other reports, so
            // callers must handle a missing file.
            GetInvoiceReportModel getInvoiceReportModel = new GetInvoiceReportModel()
            {
                DateFrom = dateFrom,
                DateTo = dateTo
            };
            return await _statisticService.GetInvoiceReport(getInvoiceReportModel);
        }

    }
}
