/*
 * Declares asynchronous statistics calls; most take a request model and return a Base64FileResult
 * file, while two return lists for display.
 */
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;

namespace sellavan.Client.Services {
    public interface IStatisticService {
        Task<Base64FileResult> GetStatistic(GetStatisticRequestModel model);
        Task<Base64FileResult> GetStatisticByRepairer(GetStatisticByRepairerRequestModel model);
        Task<Base64FileResult> GetStatisticByExtraFilter(GetStatisticByExtraFilterModel model); 
        Task<IEnumerable<Repairer>> GetRepairers();
        /// <summary>
        /// Apart from GetRepairers, the only member here returning data rows instead of a file.
        /// </summary>
        Task<IEnumerable<StatisticDossiersCounters>> GetStatisticsDossiersCounters(GetStatisticsDossiersCountersRequestModel model);
        Task<Base64FileResult> GetStatisticsDossiersSummary(GetStatisticsDossiersSummaryRequestModel model);
        Task<Base64FileResult> GetInvoiceReport(GetInvoiceReportModel model);
    }
}
