/*
 * Pairs a sequence of dossier summaries with a separately set total count.
 */
namespace sellavan.Shared.Models
{
    public class DossiersWithTotalCount
    {
		public IEnumerable<DossierInfo> Dossiers { get; set; }

		public int TotalCount { get; set; }
    }
}
