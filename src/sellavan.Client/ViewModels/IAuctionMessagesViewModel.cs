/*
 * Declares a paged message list: RetrieveMessagesAsync takes page number and size,
 * AuctionMessagesPagedList is read-only, and SetMessageReaded takes a message's int id.
 */
using sellavan.Client.Services;
using sellavan.Shared.Helpers;
using sellavan.Shared.HttpRequestModels.AuctionMessages;
using sellavan.Shared.Models;

namespace sellavan.Client.ViewModels {

    /// <summary>
    /// Values for the SearchBy property, which sits beside the VehiclePlate and DossierNumber
    /// properties.
    /// </summary>
    public enum AuctionMessagesSearchBy { none, plate, dossierNumber }

    public interface IAuctionMessagesViewModel {
        Task Initialize(bool managerMessages);
        Task RetrieveMessagesAsync(int pageNumber, int pageSize);
        PagedList<AuctionMessageInfo> AuctionMessagesPagedList { get; }
        AuctionMessagesSearchBy SearchBy { get; set; }
        string VehiclePlate { get; set; }
        int DossierNumber { get; set; }
        Task SetMessageReaded(int auctionMessageId);
    }
}
