/*
 * Declares the client's calls for auction messages. It covers paged lists, the repairer and
 * manager threads of a dossier, sending a message, unread counters and setting a message as read.
 */
using sellavan.Shared.HttpRequestModels.AuctionMessages;
using sellavan.Shared.Models;

namespace sellavan.Client.Services {
    /// <summary>
    /// Auction messages between the supervisor, the repairers and the managers.
    /// </summary>
    public interface IAuctionMessageService {
        Task Initialize(bool managerMessages);
        Task<AuctionMessagesWithTotalRows> GetMessagesPagedList(GetMessagesPagedListRequestModel model);
        /// <summary>
        /// The three GetMessagesPagedList overloads differ only in their request model. The
        /// compiler picks one from the static type of the argument.
        /// </summary>
        Task<AuctionMessagesWithTotalRows> GetMessagesPagedList(GetMessagesPagedListByDossierNumberRequestModel model);
        Task<AuctionMessagesWithTotalRows> GetMessagesPagedList(GetMessagesPagedListByPlateRequestModel model);
        Task<IEnumerable<AuctionMessageInfo>> GetRepairerMessagesByDossierId(string dossierId);
        Task<IEnumerable<AuctionMessageInfo>> GetManagerMessagesByDossierId(string dossierId);
        Task<string> SendMessage(SendAuctionMessageRequestModel model);
        Task<AuctionMessagesCounters> GetMessagesCounters();
        Task<string> SetMessageReaded(int auctionMessageId);
    }
}
