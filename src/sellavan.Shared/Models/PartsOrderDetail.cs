/*
 * Full view of one parts order. It holds creation and delivery dates, the parent and own dossier
 * numbers, the vehicle, supplier and repairer, and the parts list. It also carries the quoted and
 * agreed totals and an optional supplier PDF as Base64 text. Parts starts as an empty list.
 */
namespace sellavan.Shared.Models;
public class PartsOrderDetail
{
    public PartsOrderDetail()
    {
        Parts = new List<Part>();
    }

    public int OrderId { get; set; }
    public string CreationDate { get; set; }
    public DateTime? DeliveryDate { get; set; }
    public string ParentDossierId { get; set; }
    public int ParentDossierNumber { get; set; }
    public int DossierNumber { get; set; }
    public string VehiclePlate { get; set; }
    public string VehicleModel { get; set; }
    public string Supplier { get; set; }
    public string Repairer { get; set; }
    public IEnumerable<Part> Parts { get; set; }
    public decimal TotalAmount { get; set; }
    public decimal? TotalAmountAgreed { get; set; }
    public string? SupplierOrderBase64_pdf { get; set; }

    public class Part
    {
        public string PartNumber { get; set; }
        public string Description { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }
        public decimal Discount { get; set; }
        /// <summary>
        /// Unit price after the percent discount, without multiplying by Quantity as
        /// GetSupplierPartsPriceResult.Part does: price 50 with Discount 10 gives 45.
        /// </summary>
        public decimal FinalPrice => Price - (Price * Discount / 100);
    }
}
