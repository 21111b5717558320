/*
 * Supplier price answer with optional supplier info and a parts list that starts empty.
 */
namespace sellavan.Shared.Models;

public class GetSupplierPartsPriceResult
{
    public GetSupplierPartsPriceResult()
    {
        Parts = new List<Part>();
    }

    public string? SupplierInfo { get; set; }

    public IList<Part> Parts { get; set; }

    public class Part
    {
        public string PartNumber { get; set; }
        public string? Description { get; set; }
        public int Quantity { get; set; }
        public decimal Price { get; set; }
        public decimal Discount { get; set; }
        public string DamageEstimateDetailId { get; set; }

        /// <summary>
        /// Line total after a percent discount: 2 units at price 50 with Discount 10 give 2 × (50 −
        /// 5) = 90.
        /// </summary>
        public decimal FinalPrice => Quantity * (Price - (Price * (Discount / 100)));
    }
}
