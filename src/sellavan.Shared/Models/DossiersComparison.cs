/*
 * Holds damage estimates to compare side by side, each with per-part rows and amount totals. Its
 * nested DamageEstimate is a separate type from DossierDetail.DamageEstimate, with decimal prices
 * and an integer quantity.
 */
namespace sellavan.Shared.Models
{
    public class DossiersComparison
    {
        /// <summary>
        /// Starts with an empty list, so callers can enumerate it without a null check; each
        /// estimate's Details does the same.
        /// </summary>
        public DossiersComparison()
        {
            DamageEstimates = new List<DamageEstimate>();
        }
        public IEnumerable<DamageEstimate> DamageEstimates { get; set; }

        public class DamageEstimate
        {

            public DamageEstimate()
            {
                Details = new List<DamageEstimateDetail>();
            }


            public IEnumerable<DamageEstimateDetail> Details { get; set; }

            public decimal PartsAmount { get; set; }

            public decimal LabourAmount { get; set; }

            public decimal MaterialAmount { get; set; }

            public decimal GarbageAmount { get; set; }
            public class DamageEstimateDetail
            {
                public string Partnumber { get; set; }

                public string Description { get; set; }

                public string Damage { get; set; }

                public decimal Price { get; set; }

                public decimal Discount { get; set; }

                public decimal Discount1 { get; set; }

                public int Quantity { get; set; }

                /// <summary>
                /// Stored as given; nothing here computes it from Price, the discounts and
                /// Quantity.
                /// </summary>
                public decimal RowTotal { get; set; }
            }
        }
    }
}
