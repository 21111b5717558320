/*
 * Counts dossiers for one status and maps each status to a display color through a shared table.
 * Counters with the same Status are treated as equal.
 */
namespace sellavan.Shared.Models
{
    public class DossierCounter : IDossierCounter
    {
        public int Status { get; set; }
        public string StatusLabel { get; set; }
        public int DossierCount { get; set; }
        /// <summary>
        /// Keys are status codes, and Color throws KeyNotFoundException for any Status missing
        /// here. Every member of DossierDetail.AuctionStatus has an entry.
        /// </summary>
        public static readonly Dictionary<int, string> Colors = new Dictionary<int, string>()
        {
                { 0, "#000000" },
                { 1, "#FFFACD" },
                { 2, "#E0FFFF" },
                { 3, "#D3D3D3" },
                { 4, "#00FFFF" },
                { 5, "#696969" },
                { 6, "#696969" },
                { 7, "#696969" },
                { 8, "#1E90FF" },
                { 9, "#90EE90" },
                { 10, "#FFFF00" },
                { 11, "#228B22" },
                { 12, "#000000" },
                { 13, "#00FFFF" },
                { 14, "#FF0000" },
                { 20, "#FFC0CB" },
                { 110, "#228B22" },
                { 200, "#FF8000" },
                 { 201, "#7B03FC" },
                  { 202, "#7F5D7A" },
        };

        public string Color { get { return Colors[Status]; } }

        /// <summary>
        /// Copies the three stored fields into a new instance. Color is derived, so the copy's
        /// Color follows its Status.
        /// </summary>
        public DossierCounter Clone()
        {
            return new DossierCounter()
            {
                Status = this.Status,
                DossierCount = this.DossierCount,
                StatusLabel = this.StatusLabel
            };
        }

        /// <summary>
        /// Equality looks only at Status and ignores StatusLabel and DossierCount, so sets and
        /// Union treat counters of one status as duplicates. GetHashCode matches this rule.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            var d = (IDossierCounter)obj;

            if (d == null)
                return false;

            return d.Status == this.Status;
        }

        public override int GetHashCode()
        {
            return Status.GetHashCode();
        }
    }
}
