/*
 * Message paging request narrowed to one vehicle plate, with the inherited paging fields.
 */
namespace sellavan.Shared.HttpRequestModels.AuctionMessages;

public class GetMessagesPagedListByPlateRequestModel : GetMessagesPagedListRequestModel
{
    public string VehiclePlate { get; set; }
}
