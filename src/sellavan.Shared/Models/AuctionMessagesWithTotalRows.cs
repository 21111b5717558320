/*
 * Pairs a sequence of auction messages with a separately set total row count.
 */
namespace sellavan.Shared.Models
{
    public class AuctionMessagesWithTotalRows
    {
		public IEnumerable<AuctionMessageInfo> List { get; set; }

		public int TotalRows { get; set; }
    }
}
