/*
 * Read model of a past damage estimate. It holds header fields such as dossier number and type,
 * km, owner, total, status and repairer, plus a list of estimate detail lines. CreationDate is
 * kept as text, not as a DateTime.
 */
namespace sellavan.Shared.Models
{
    public class HistoricalDamageEstimate
    {
        public int DossierNumber { get; set; }
        public string? CreationDate { get; set; }
        public int Km { get; set; }
        public string Owner { get; set; }
        public double TotalAmount { get; set; }
        public string Supervisor { get; set; }
        public int DossierType { get; set; }
        /// <summary>
        /// Casts the stored int to DossierTypes and returns an Italian label. Any value outside the
        /// six handled cases, including one that is not a defined member, returns an empty string.
        /// </summary>
        public string DossierTypeString()
        {
            switch ((DossierTypes)DossierType)
            {
                case DossierTypes.BodyShop:
                    return "Carrozzeria";
                case DossierTypes.Mechanical:
                    return "Meccanica";
                case DossierTypes.Tyres:
                    return "Gomme";
                case DossierTypes.Glass:
                    return "Cristalli";
                case DossierTypes.Transport:
                    return "Trasporto";
                case DossierTypes.OcmWarranty:
                    return "Garanzia";
                default:
                    return "";
            }
        }
        public string? Note { get; set; }
        public string? ReasonForRefusal { get; set; }
        public int AuctionStatus { get; set; }
        public IEnumerable<EstimateDetail> EstimateDetails { get; set; }
        public string? Repairer { get; set; }

        /// <summary>
        /// One estimate line: part number, description, side, quantity and price. It has time
        /// figures for LA, VE, SR and ME, and damage figures for SR, LA and VE only.
        /// </summary>
        public class EstimateDetail
        {
            public string? Partnumber { get; set; }
            public string Description { get; set; }
            public string Side { get; set; }
            public double Quantity { get; set; }
            public double TimeLA { get; set; }
            public double TimeVE { get; set; }
            public double TimeSR { get; set; }
            public double TimeME { get; set; }
            public int DamageSR { get; set; }
            public int DamageLA { get; set; }
            public int DamageVE { get; set; }
            public double Price { get; set; }
            public string? PartSupplier { get; set; }
        }
    }
}
