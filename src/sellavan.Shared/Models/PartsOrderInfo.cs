/*
 * Summary row for a parts order list: order and dossier numbers, supplier and vehicle, and three
 * amounts. TotalAmountAgreed, DeliveryDate and ClosingDate are optional.
 */
namespace sellavan.Shared.Models;

public class PartsOrderInfo
{
    public int OrderId { get; set; }
    public int DossierNumber { get; set; }
    public DateTime CreationDate { get; set; }
    public decimal TotalAmount { get; set; }
    public decimal? TotalAmountAgreed { get; set; }
    public decimal RepairerTotalAmount { get; set; }
    public DateTime? DeliveryDate { get; set; }
    public string Supplier { get; set; }
    public string VehiclePalte { get; set; }
    public string VehicleModel { get; set; }
    public DateTime? ClosingDate { get; set; }
}
