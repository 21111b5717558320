/*
 * Carries a single attachment count.
 */
namespace sellavan.Shared.Models
{
    public class GetDossierAttachmentsCountResponse
    {
		public int Count { get; set; }
    }
}
