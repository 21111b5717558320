/*
 * Invoice report request with optional start and end dates.
 */
namespace sellavan.Shared.HttpRequestModels;

public class GetInvoiceReportModel
{
    public DateTime? DateFrom { get; set; }
    public DateTime? DateTo { get; set; }
}
