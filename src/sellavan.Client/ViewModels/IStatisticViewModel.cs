/*
 * Declares statistics view state: repairers, extra filters and dossier counters are read-only
 * lists beside two parameterless Retrieve methods, and every report method returns a
 * Base64FileResult.
 */
using sellavan.Client.Services;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;

namespace sellavan.Client.ViewModels {
    public interface IStatisticViewModel {
        IEnumerable<Repairer> Repairers { get; }
        IEnumerable<DossierDetail.ExtraFilter> ExtraFilters { get; }
        IEnumerable<StatisticDossiersCounters> StatisticDossiersCounters { get; }
        Task RetrieveRepairersAsync();
        Task RetrieveStatisticDossiersCountersAsync();
        DateTime? DateFrom { get; set; }
        DateTime? DateTo { get; set; }
        /// <summary>
        /// The first two overloads take a StatisticType and nullable dates, the second adding a
        /// repairer id; the third takes a SummaryStatisticType with int month and year.
        /// </summary>
        Task<Base64FileResult> GetStatistic(StatisticType type, DateTime? dateFrom, DateTime? dateTo);
        Task<Base64FileResult> GetStatistic(StatisticType type, DateTime? dateFrom, DateTime? dateTo, int repairerId);
        Task<Base64FileResult> GetStatistic(SummaryStatisticType type, int month, int year);
        Task<Base64FileResult> GetStatisticByExtraFilter(int extraFilter,DateTime? dateFrom, DateTime? dateTo,bool extended);
        Task<Base64FileResult> GetInvoiceReport(DateTime? dateFrom, DateTime? dateTo);
    }
}
