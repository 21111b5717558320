/*
 * Declares view state for a message thread on one dossier: Initialize takes the dossier id and a
 * manager flag, RetrieveMessagesAsync has no arguments, Messages is read-only, and RepairerId and
 * Message are settable.
 */
using sellavan.Client.Services;
using sellavan.Shared.HttpRequestModels.AuctionMessages;
using sellavan.Shared.Models;

namespace sellavan.Client.ViewModels {
    public interface IAuctionMessageSenderReceiverViewModel {
        Task Initialize(bool managerMessages, string dossierId);
        int RepairerId { get; set; }
        string Message { get; set; }
        Task RetrieveMessagesAsync();
        IEnumerable<AuctionMessageInfo> Messages { get; }
        Task SendMessage(SendAuctionMessageRequestModel model);
    }
}
