// Stand-in back end: the auction messages of the dossiers.
using Microsoft.AspNetCore.Mvc;
using sellavan.Shared.HttpRequestModels.AuctionMessages;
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

    /// <summary>
    /// The thread of a dossier, oldest first: its own messages and those of its repairers' dossiers.
    /// </summary>
    private List<AuctionMessageInfo> Thread(string dossierId, bool managerMessages)
    {
        lock (store)
        {
            return store.AuctionMessages
                .Where(e => (e.RepairerId == 0) == managerMessages && (e.DossierId == dossierId || store.FindDossier(e.DossierId)?.ParentId == dossierId))
                .OrderBy(e => e.Date)
                .Select(store.ToMessageInfo)
                .ToList();
        }
    }

    [HttpGet]
    public IEnumerable<AuctionMessageInfo> GetRepairerMessagesByDossierId(string dossierId) => Thread(dossierId, false);

    [HttpGet]
    public IEnumerable<AuctionMessageInfo> GetManagerMessagesByDossierId(string dossierId) => Thread(dossierId, true);

    /// <summary>
    /// Stores the message, unread; one with no repairer belongs to the managers' thread. Its id.
    /// </summary>
    [HttpPost]
    public string SendMessage(SendAuctionMessageRequestModel model)
    {
        if (string.IsNullOrWhiteSpace(model.Message) || store.FindDossier(model.DossierId) is not { } dossier)
        {
            return "";
        }
        lock (store)
        {
            var message = new AuctionMessage
            {
                Id = store.AuctionMessages.Select(e => e.Id).DefaultIfEmpty(0).Max() + 1,
                DossierId = model.DossierId,
                RepairerId = model.RepairerId,
                Message = model.Message,
                FromRepairer = model.FromRepairer,
                UserName = string.IsNullOrWhiteSpace(model.UserName) ? User.Identity!.Name! : model.UserName,
                Date = DateTime.Now
            };
            store.AuctionMessages.Add(message);
            if (model.ExpectedDeliveryDate != null)
            {
                (store.FindDossier(dossier.ParentId) ?? dossier).ExpectedDeliveryDate = model.ExpectedDeliveryDate;
            }
            return message.Id.ToString();
        }
    }

    /// <summary>
    /// The messages of one thread (the managers' or the repairers'), newest first, page by page.
    /// </summary>
    private AuctionMessagesWithTotalRows Page(GetMessagesPagedListRequestModel model, Func<AuctionMessageInfo, bool> filter)
    {
        lock (store)
        {
            var rows = store.AuctionMessages.Where(e => (e.RepairerId == 0) == model.ManagerMessages)
                .OrderByDescending(e => e.Date)
                .Select(store.ToMessageInfo)
                .Where(filter)
                .ToList();
            return new AuctionMessagesWithTotalRows { List = Store.PageOf(rows, model.PageNumber, model.PageSize).ToList(), TotalRows = rows.Count };
        }
    }

    [HttpPost]
    public AuctionMessagesWithTotalRows GetMessagesPagedList(GetMessagesPagedListRequestModel model) => Page(model, _ => true);

    [HttpPost]
    public AuctionMessagesWithTotalRows GetMessagesPagedListByDossierNumber(GetMessagesPagedListByDossierNumberRequestModel model) =>
        Page(model, e => e.DossierParentNumber == model.DossierNumber);

    [HttpPost]
    public AuctionMessagesWithTotalRows GetMessagesPagedListByPlate(GetMessagesPagedListByPlateRequestModel model) =>
        Page(model, e => string.Equals(e.Plate, model.VehiclePlate?.Trim(), StringComparison.OrdinalIgnoreCase));

    [HttpGet]
    public string SetMessageReaded(int auctionMessageId)
    {
        lock (store)
        {
            var message = store.AuctionMessages.FirstOrDefault(e => e.Id == auctionMessageId);
            if (message == null)
                return "Messaggio non trovato.";
            message.Readed = true;
            return "";
        }
    }
}
