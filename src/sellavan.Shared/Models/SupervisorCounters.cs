/*
 * Per-day spending and dossier totals for one dossier type, with a shortened day label.
 */
namespace sellavan.Shared.Models
{
    public class SupervisorCounters
    {
        public string Day { get; set; }

        public double SpendingAverage { get; set; }

        public double SpendingTotal { get; set; }

        public int DossierType { get; set; }

        public int DossiersTotal { get; set; }
        public string ShortDay
        {
            get
            {
                // Removes dots and drops the first four characters, so "ab.cd.ef" becomes "ef". A
                // null Day gives null, and a dot-free text shorter than four characters throws
                // ArgumentOutOfRangeException.
                return Day?.Replace(".", "").Substring(4);
            }
        }
    }
}
