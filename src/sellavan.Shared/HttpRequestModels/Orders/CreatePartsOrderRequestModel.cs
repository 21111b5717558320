/*
 * Creates a parts order for a repairer dossier from one supplier. Each part carries its number,
 * description, quantity, unit price and percent discount. Each part also carries the id of the
 * damage estimate detail it comes from.
 */
namespace sellavan.Shared.HttpRequestModels.Orders;
public class CreatePartsOrderRequestModel
{
    public class Part
    {
        public string PartNumber { get; set; }
        public string Description { get; set; }
        public int Quantity { get; set; }
        public decimal Price { get; set; }
        public decimal Discount { get; set; }
        public string DamageEstimateDetailId { get; set; }
    }

    public string RepairerDossierId { get; set; }
    public int SupplierId { get; set; }
    public string SupplierName { get; set; }
    public IEnumerable<Part> Parts { get; set; }
}
