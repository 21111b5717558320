/*
 * Holds two unread-message counts, one for general messages and one for manager messages.
 */
namespace sellavan.Shared.Models
{
    public class AuctionMessagesCounters
    {
		public int UnreadedMessages { get; set; }

		public int UnreadedManagerMessages { get; set; }
    }
}
