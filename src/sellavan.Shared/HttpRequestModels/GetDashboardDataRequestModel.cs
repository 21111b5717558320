/*
 * Dashboard query with a required date range and an optional vehicle subtype code.
 */
namespace sellavan.Shared.HttpRequestModels;

public class GetDashboardDataRequestModel
{
    public DateTime DateFrom { get; set; }
    public DateTime DateTo { get; set; }
    public int? VehicleSubType { get; set; }
}
