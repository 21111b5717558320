/*
 * Carries one auction message with its dossier, vehicle and repairer context and a read flag.
 * LoweredUsername gives a lower-cased form of UserName.
 */
namespace sellavan.Shared.Models
{
    public class AuctionMessageInfo
    {
		public int AuctionMessageId { get; set; }

		public string DossierParentId { get; set; }

		public int DossierParentNumber { get; set; }

		public int RepairerId { get; set; }

		public string Plate { get; set; }
		
		public string ModelloDes { get; set; }

		public string Repairer { get; set; }

		public string Location { get; set; }

		public string Message { get; set; }

		public string MessageDate { get; set; }

		public bool Readed { get; set; }
		
		public string UserName { get; set; }
		
		/// <summary>
		/// Returns UserName lower-cased with the current culture, or an empty string when it is
		/// null or blank. For example, "AbC" becomes "abc" and "  " becomes "".
		/// </summary>
		public string LoweredUsername()
		{
			if (!string.IsNullOrWhiteSpace(UserName))
			{
				return UserName.ToLower();
			}
			return string.Empty;
		}
    }
}
