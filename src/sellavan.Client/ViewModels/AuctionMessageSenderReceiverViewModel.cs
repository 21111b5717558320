/*
 * Holds the state for one auction message panel. Initialize stores whether manager or repairer
 * messages are shown and the dossier id, and clears the draft message and repairer id.
 * RetrieveMessagesAsync then loads messages through the matching service query. SendMessage
 * forwards a request without reloading the list.
 */
using sellavan.Client.Services;
using sellavan.Shared.HttpRequestModels.AuctionMessages;
using sellavan.Shared.Models;

namespace sellavan.Client.ViewModels;

public class AuctionMessageSenderReceiverViewModel : IAuctionMessageSenderReceiverViewModel
{
    private bool _managerMessages;
    private string? _dossierId;
    private readonly IAuctionMessageService _auctionMessageService;

    public AuctionMessageSenderReceiverViewModel(IAuctionMessageService auctionMessageService)
    {
        _auctionMessageService = auctionMessageService;
    }

    public int RepairerId { get; set; }
    public string? Message { get; set; }
    private IEnumerable<AuctionMessageInfo>? _messages;
    public IEnumerable<AuctionMessageInfo>? Messages => _messages;

    public async Task Initialize(bool managerMessages, string? dossierId)
    {
        // Task.Delay(0) completes at once, so Initialize runs synchronously behind its
        // Task-returning signature.
        await Task.Delay(0);
        _managerMessages = managerMessages;
        _dossierId = dossierId;
        Message = null;
        RepairerId = 0;
    }

    public async Task RetrieveMessagesAsync()
    {
        if (_managerMessages)
        {
            // The null-forgiving operator only silences the compiler, so Initialize must have
            // supplied a dossier id first.
            _messages = await _auctionMessageService.GetManagerMessagesByDossierId(_dossierId!);
        }
        else
        {
            _messages = await _auctionMessageService
                .GetRepairerMessagesByDossierId(_dossierId!);
        }
    }

    public async Task SendMessage(SendAuctionMessageRequestModel model)
    {
        // The message list is not refreshed here; a caller calls RetrieveMessagesAsync to see the
        // sent message.
        await _auctionMessageService.SendMessage(model);
    }
}
