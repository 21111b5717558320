/*
 * Paged parts order query filtered by optional creation dates, a plate and a supplier id, plus an
 * AllOrders flag.
 */
using System.ComponentModel.DataAnnotations;

namespace sellavan.Shared.HttpRequestModels.Orders;
public class GetPartsOrdersRequestModel
{
    public int PageNumber { get; set; }
    public int PageSize { get; set; }
    public DateTime? CreationDateFrom { get; set; }
    public DateTime? CreationDateTo { get; set; }
    public bool AllOrders { get; set; }
    public string? Plate { get; set; }
    public int SupplierId { get; set; }
}
