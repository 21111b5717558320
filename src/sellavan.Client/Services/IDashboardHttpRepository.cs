/*
 * Declares the dashboard calls for a date range: a raw endpoint call, the dashboard data with a
 * nullable vehicle subtype, and a Base64 file of validated dossiers.
 */
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;

namespace sellavan.Client.Services {
    /// <summary>
    /// Data of the supervisors' dashboard.
    /// </summary>
    public interface IDashboardHttpRepository {
        Task<StringJsonResult> CallDashboardEndpoint(DateTime dateFrom, DateTime dateTo);
        Task<DashboardData> GetDashboardData(DateTime dateFrom, DateTime dateTo, int? vehicleSubType);
        Task<Base64FileResult> GetValidateDossiers(GetValidateDossiersRequestModel model);
    }
}
