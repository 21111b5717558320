/*
 * Models a full dossier with nested types for each part: header info, vehicle, repairer, the
 * damage estimates to compare, attachments, appointed repairers and defleet data. The constructor
 * fills the single-object parts and the comparison, while Attachments and AppointedRepairers start
 * null. The label and status color are derived from the nested Info and Vehicle, and the color
 * reuses DossierCounter.Colors. The static import brings DamageEstimate's nested types, such as
 * EstimateDetail, into scope by simple name.
 */
using static sellavan.Shared.Models.DossierDetail.DamageEstimate;

namespace sellavan.Shared.Models
{
    public class DossierDetail
    {
        /// <summary>
        /// Creating these here lets callers set nested fields such as DossierVehicle.Plate right
        /// away without allocating first.
        /// </summary>
        public DossierDetail()
        {
            DossierInfo = new Info();
            DossierVehicle = new Vehicle();
            DossierRepairer = new Repairer();
            Comparison = new DamageEstimateComparison();
            DefleetDataInfo = new DefleetData();
        }
        public Info DossierInfo { get; set; }

        public Vehicle DossierVehicle { get; set; }

        public Repairer DossierRepairer { get; set; }

        public DamageEstimateComparison Comparison { get; set; }

        public IEnumerable<Attachment> Attachments { get; set; }
        public IEnumerable<Repairer> AppointedRepairers { get; set; }

        /// <summary>
        /// Formats the plate, kilometres and dossier number. Plate "XY000", Km 1500 and number 42
        /// give "XY000 - Km:1500 - N.: 42". It reads DossierVehicle and DossierInfo without null
        /// checks.
        /// </summary>
        public string DossierLabel
        {
            get
            {
                return $"{DossierVehicle.Plate} - Km:{DossierVehicle.Km} - N.: {DossierInfo.DossierNumber}";
            }
        }
        /// <summary>
        /// Looks up DossierInfo.AuctionStatus in DossierCounter.Colors, so a status with no entry
        /// throws KeyNotFoundException. A fresh instance has status 0, which has an entry.
        /// </summary>
        public string StatusColor
        {
            get
            {
                return DossierCounter.Colors[DossierInfo.AuctionStatus];
            }

        }
        public DefleetData DefleetDataInfo { get; set; }
        /// <summary>
        /// Header data of a dossier: number, type, status codes, a series of optional step dates,
        /// notes, and flags for read-only, rent and attention.
        /// </summary>
        public class Info
        {
            string _dossierNumberWithPO_Number;    
            public string Id { get; set; }
            public int DossierNumber { get; set; }
            /// <summary>
            /// The getter is computed on each read. DossierNumber 42 with PO_Number "7" gives "42
            /// (PO-7)", while a null or blank PO_Number gives just "42".
            /// </summary>
            public string DossierNumberWithPO_Number
            {
                get
                {
                    string number = DossierNumber.ToString();
                    if (!string.IsNullOrWhiteSpace(PO_Number))
                    {
                        number = $"{DossierNumber} (PO-{PO_Number})";
                    }
                    return number;
                }
                set
                {
                    _dossierNumberWithPO_Number = value;
                }
            }
            public int DossierType { get; set; }

            public DateTime CreationDate { get; set; }

            public DateTime? OL_AcceptedDate { get; set; }

            public DateTime? OL_RejectedDate { get; set; }

            public DateTime? OL_SendToAuthorityDate { get; set; }

            public DateTime? InvoiceOL_AcceptedDate { get; set; }

            public DateTime? AuctionCreatedDate { get; set; }

            public DateTime? AuctionEstimateExpirationDate { get; set; }

            public DateTime? AuctionEstimateSentDate { get; set; }

            public DateTime? AuctionExpirationDate { get; set; }

            public DateTime? AuctionRequestedDate { get; set; }

            public DateTime? AuctionStartDate { get; set; }

            /// <summary>
            /// A plain int rather than the AuctionStatus enum, so codes without an enum name can be
            /// stored. StatusColor needs it to be a key of DossierCounter.Colors.
            /// </summary>
            public int AuctionStatus { get; set; }

            public int State { get; set; }

            public string Note { get; set; }

            public string ReasonForRefusal { get; set; }

            public string ARF_Code { get; set; }
            public bool IsReadOnly { get; set; }

            public bool? IsOnRent { get; set; }
            public int ExtraFilterId { get; set; }

            public int AttentionId { get; set; }

            public bool UnderAttention { get; set; }

            public string PO_Number { get; set; }
            /// <summary>
            /// True exactly when AuctionCreatedDate has a value; no other field is consulted.
            /// </summary>
            public bool IsSendedToSupervisor
            {
                get
                {
                    return AuctionCreatedDate.HasValue;
                }
            }
        }

        

        /// <summary>
        /// Vehicle identity and state: plate, mileage, hours of use, type, make, model and version
        /// codes with their descriptions, paint and other technical fields.
        /// </summary>
        public class Vehicle
        {
            private string _plate;
            /// <summary>
            /// The setter upper-cases non-blank values with the current culture, so "ab12" is
            /// stored as "AB12". Null, empty or whitespace values are stored unchanged.
            /// </summary>
            public string Plate
            {
                get
                {
                    return _plate;
                }
                set
                {
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        value = value.ToUpper();
                    }
                    _plate = value;
                }
            }

            public int Km { get; set; }

            public int HoursOfUse { get; set; }

            public DateTime? RegistrationDate { get; set; }

            public DateTime? LastRevisionDate { get; set; }

            public string PaintColor { get; set; }

            public string PaintDescription { get; set; }

            public string Optionals { get; set; }

            public string ApprovalCode { get; set; }

            public string ContractStatus { get; set; }

            public bool Radiation { get; set; }

            public int TypeCode { get; set; }

            public string TypeDes { get; set; }

            public int MakeCode { get; set; }

            public string MakeDes { get; set; }

            public int ModelCode { get; set; }

            public string ModelDes { get; set; }

            public int VersionCode { get; set; }

            public string VersionDes { get; set; }

            public string VinNumber { get; set; }

            /// <summary>
            /// Starts at 5 on every new instance unless it is set otherwise.
            /// </summary>
            public int PaintType { get; set; } = 5;

            public string EngineCode { get; set; }

            public int SubType { get; set; }

            public string TyreWear { get; set; }

            /// <summary>
            /// Built on each read from Plate and ModelDes, and ends with a trailing space.
            /// </summary>
            public string VehicleInfo { get { return $"Targa: {Plate} - {ModelDes} "; } }
        }

        /// <summary>
        /// Wraps the list of damage estimates, which starts empty so items can be added straight
        /// away.
        /// </summary>
        public class DamageEstimateComparison
        {
            public DamageEstimateComparison()
            {
                DamageEstimates = new List<DamageEstimate>();
            }
            public IList<DamageEstimate> DamageEstimates { get; set; }
        }

        /// <summary>
        /// One damage estimate for a dossier, with its line items, amount totals, repairer details
        /// and auction state.
        /// </summary>
        public class DamageEstimate
        {

            public DamageEstimate()
            {
                EstimateDetails = new List<EstimateDetail>();
            }

            public string Id { get; set; }
            public string DossierId { get; set; }
            public IList<EstimateDetail> EstimateDetails { get; set; }

            /// <summary>
            /// The amounts are stored as given. Nothing here derives TotalAmount from the parts,
            /// labour, material or garbage amounts.
            /// </summary>
            public decimal PartsAmount { get; set; }
            public decimal SupplierPartsTotalAmount { get; set; }
            public decimal RepairerPartsTotalAmount { get; set; }

            public decimal LabourAmount { get; set; }

            public decimal MaterialAmount { get; set; }

            public decimal GarbageAmount { get; set; }

            public decimal TotalAmount { get; set; }

            public string RepairerName { get; set; }
            public string RepairerEmail { get; set; }

            public int DossierNumber { get; set; }

            public string Plate { get; set; }

            public string Note { get; set; }

            /// <summary>
            /// Typed as the nested AuctionStatus enum, unlike Info.AuctionStatus, which is an int.
            /// </summary>
            public AuctionStatus AuctionStatus { get; set; }

            public string ProcessedThrough { get; set; }
            public int RepairerId { get; set; }
            public DateTime? DeliveryDate { get; set; }
            public DateTime? AuctionEstimateSentDate { get; set; }

            /// <summary>
            /// Returns true only when the parent status is 2, 3 or 4 and no AuctionEstimateSentDate
            /// is recorded. For example, status 3 with no date gives true, status 3 with a date
            /// gives false, and status 5 gives false whatever the date.
            /// </summary>
            public bool AuthorizationLocked(int dossierParentStatus)
            {
                if (dossierParentStatus == 2 || dossierParentStatus == 3 || dossierParentStatus == 4)
                {
                    if (!AuctionEstimateSentDate.HasValue)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// One estimate line holding part number, description, side, four time values, three
            /// damage values, price, two discounts, quantity, supplier and row total.
            /// </summary>
            public class EstimateDetail
            {
                public string Id { get; set; }
                public string Partnumber { get; set; }

                public string Description { get; set; }

                public string Side { get; set; }

                public double TimeSR { get; set; }

                public double TimeLA { get; set; }

                public double TimeVE { get; set; }
                
                public double TimeME { get; set; }

                public int DamageSR { get; set; }

                public int DamageLA { get; set; }

                public int DamageVE { get; set; }

                public double Price { get; set; }

                public double Discount1 { get; set; }

                public double Discount2 { get; set; }

                public double Quantity { get; set; }

                public string PartSupplier { get; set; }

                /// <summary>
                /// Stored as given; nothing here computes it from Price, the discounts and
                /// Quantity.
                /// </summary>
                public double RowTotal { get; set; }
            }
        }

        /// <summary>
        /// A file attached to a dossier. It can carry its data as Base64Image text or as raw
        /// Content bytes, and nothing here keeps the two in step.
        /// </summary>
        public class Attachment
        {
            public string Id { get; set; }

            public string DossierId { get; set; }

            public string Name { get; set; }

            public long Size { get; set; }

            public string Base64Image { get; set; }

            public byte[] Content { get; set; }
        }

        public class ExtraFilter
        {
            public int Id { get; set; }
            public string Description { get; set; }
        }
        public class Attention
        {
            public int Id { get; set; }
            public string Description { get; set; }
        }
        /// <summary>
        /// Defleet data for the dossier: sale type, info text, model description, mileage, car
        /// group, and contract id and duration, all stored as given.
        /// </summary>
        public class DefleetData
        {
            public string SaleType { get; set; }
            public string DefleetInfo { get; set; }
            public string VehicleModelDesc { get; set; }
            public int Km { get; set; }
            public string CarGroup { get; set; }
            public string ContractID { get; set; }
            public string ContractDuration { get; set; }
        }
        /// <summary>
        /// Codes are not contiguous. Every member's value is also a key of DossierCounter.Colors,
        /// so converting a member to int for that lookup always finds an entry. Colors also holds
        /// 201 and 202, which have no member here.
        /// </summary>
        public enum AuctionStatus
        {
            None = 0,
            AuctionCreated = 1,
            AuctionRequested = 2,
            AuctionReceived = 3,
            EstimateSent = 4,
            EstimateRejected = 5,
            EstimateConfirmed = 6,
            DossierRejected = 7,
            CarReturned = 8,
            ParentAutorizzed = 9,
            ParentSentToAuthority = 10,
            ParentAuthorityWorked = 11,
            All = 12,
            UnderAuction = 13,
            ParentAuthorityDenied = 14,
            AutomatedAuthority = 20,
            AuthorityWorked = 110,
            ExpectedReturnDelay = 200
        }
    }
}
