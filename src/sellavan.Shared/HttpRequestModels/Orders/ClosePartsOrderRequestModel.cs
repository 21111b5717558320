/*
 * Closes a parts order with the agreed total, an optional delivery date and an optional supplier
 * order PDF held as Base64 text.
 */
namespace sellavan.Shared.HttpRequestModels.Orders;
public class ClosePartsOrderRequestModel
{
    public int OrderId { get; set; }
    public decimal TotalAmountAgreed { get; set; }
    public DateTime? DeliveryDate { get; set; }
    public string? SupplierOrderBase64_pdf { get; set; }
}
