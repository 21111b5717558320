/*
 * Paging fields shared by the message list requests, plus a ManagerMessages flag.
 */
namespace sellavan.Shared.HttpRequestModels.AuctionMessages;

public class GetMessagesPagedListRequestModel
{
    public int PageNumber { get; set; }
    public int PageSize { get; set; }
    public bool ManagerMessages { get; set; }
}
