/*
 * A flat summary of one dossier: identity, status, vehicle description, amounts, key dates,
 * parties and counters. It has no logic of its own.
 */
namespace sellavan.Shared.Models
{
    public class DossierInfo
    {
        public string Id { get; set; }
        public int Number { get; set; }

        public int Status { get; set; }

        public DossierTypes Type { get; set; }

        public string VehiclePlate { get; set; }

        public string VehicleType { get; set; }
        public string VehicleMake { get; set; }

        public string VehicleModel { get; set; }
        public string VehicleSubType { get; set; }

        public int VehicleKm { get; set; }

        public string Note { get; set; }

        public string Creator { get; set; }

        /// <summary>
        /// These totals are stored as given and are not derived here from TotalLabourAmount or
        /// TotalPartsAmount.
        /// </summary>
        public decimal ValidatedTotalAmount { get; set; }

        public decimal RepairerTotalAmount { get; set; }

        public decimal PartsNetworkTotalAmount { get; set; }


        public string Supervisor { get; set; }

        public DateTime? OpenedDate { get; set; }

        public DateTime? ValidationDate { get; set; }

        public DateTime? ExpectedDeliveryDate { get; set; }

        public string Authority { get; set; }

        /// <summary>
        /// Kept separately from Status. Both are plain ints, so neither is checked against an enum
        /// or the color table.
        /// </summary>
        public int AuctionStatus { get; set; }

        public int AttachmentsCounter { get; set; }

        public string Location { get; set; }

        public string Repairer { get; set; }
        public bool OnRent { get; set; }

        public DateTime? AuctionRequestedDate { get; set; }

        public DateTime? FirstEstimateArrivedDate { get; set; }

        public DateTime? ClosedDate { get; set; }

        public decimal TotalLabourAmount { get; set; }

        public string DealerName { get; set; }

        public decimal TotalPartsAmount { get; set; }
        public string ReasonForRefusal { get; set; }
        public bool CommentInProgress { get; set; }

        public int ExtraFilterId { get; set; }

        /// <summary>
        /// ChildCount and ReceivedChildCount are set independently. Nothing here keeps
        /// ReceivedChildCount at or below ChildCount.
        /// </summary>
        public int ChildCount { get; set; }
        public int ReceivedChildCount { get; set; }
    }
}
