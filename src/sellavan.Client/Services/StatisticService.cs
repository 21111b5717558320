/*
 * Client for the back end's Statistic endpoints, built on HttpClientBase so each request carries
 * the bearer token and a non-success status throws. GetRepairers is the only GET, and every other
 * method posts its filter model as JSON. Most reports come back as Base64FileResult file content,
 * while GetStatisticsDossiersCounters returns counter rows.
 */
using sellavan.Client.AuthenticationStateProviders;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;
using System.Net.Http;

namespace sellavan.Client.Services
{
    public class StatisticService : HttpClientBase, IStatisticService
    {
        public StatisticService(IHttpClientFactory httpClientFactory, TokenAuthenticationStateProvider authenticationStateProvider)
            : base(httpClientFactory, authenticationStateProvider)
        { }

        /// <summary>
        /// No filter is sent, so this returns whatever repairers the endpoint lists.
        /// </summary>
        public async Task<IEnumerable<Repairer>> GetRepairers()
        {
            return await Get<IEnumerable<Repairer>>("Statistic/GetRepairers");
        }

        /// <summary>
        /// Each report method maps one model type to one endpoint path, so adding a report means
        /// adding a new method with its own path.
        /// </summary>
        public async Task<Base64FileResult> GetStatistic(GetStatisticRequestModel model)
        {
            return await Post<Base64FileResult>("Statistic/GetStatistic", model);
        }

        public async Task<Base64FileResult> GetStatisticByRepairer(GetStatisticByRepairerRequestModel model)
        {
            return await Post<Base64FileResult>("Statistic/GetStatisticByRepairer", model);
        }

        public async Task<Base64FileResult> GetStatisticsDossiersSummary(GetStatisticsDossiersSummaryRequestModel model)
        {
            return await Post<Base64FileResult>("Statistic/GetStatisticsDossiersSummary", model);
        }

        /// <summary>
        /// Unlike the methods around it, this one returns deserialized data rather than a file, so
        /// the caller gets the counters directly.
        /// </summary>
        public async Task<IEnumerable<StatisticDossiersCounters>> GetStatisticsDossiersCounters(GetStatisticsDossiersCountersRequestModel model)
        {
            return await Post<IEnumerable<StatisticDossiersCounters>>("Statistic/GetStatisticsDossiersCounters", model);
        }

        public async Task<Base64FileResult> GetStatisticByExtraFilter(GetStatisticByExtraFilterModel model)
        {
            return await Post<Base64FileResult>("Statistic/GetStatisticByExtraFilter", model);
        }

        public async Task<Base64FileResult> GetInvoiceReport(GetInvoiceReportModel model)
        {
            return await Post<Base64FileResult>("Statistic/GetInvoiceReport", model);
        }
    }
}
