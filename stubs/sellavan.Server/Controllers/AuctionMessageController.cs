// Stand-in back end: the auction messages of the dossiers.
using Microsoft.AspNetCore.Mvc;
using sellavan.Shared.Models;

namespace sellavan.Server.Controllers;

[ApiController]
[Route("api/[controller]/[action]")]
public class AuctionMessageController(Store store) : ControllerBase
{
    /// <summary>
    /// Unread messages written by someone else, in the repairers' threads and in the managers' one.
    /// </summary>
    [HttpGet]
    public AuctionMessagesCounters GetMessagesCounters()
    {
        var unread = store.AuctionMessages.Where(e => !e.Readed && !string.Equals(e.UserName, User.Identity!.Name, StringComparison.OrdinalIgnoreCase)).ToList();
        return new AuctionMessagesCounters
        {
            UnreadedMessages = unread.Count(e => e.RepairerId != 0),
            UnreadedManagerMessages = unread.Count(e => e.RepairerId == 0)
        };
    }
}
