/*
 * Request body for posting a message on a dossier for a repairer, with a FromRepairer flag, a user
 * name and an optional expected delivery date.
 */
namespace sellavan.Shared.HttpRequestModels.AuctionMessages;

public class SendAuctionMessageRequestModel
{
    public string DossierId { get; set; }
    public int RepairerId { get; set; }
    public string Message { get; set; }
    public bool FromRepairer { get; set; }
    public string UserName { get; set; }
    public DateTime? ExpectedDeliveryDate { get; set; }
}
