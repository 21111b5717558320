/*
 * Message paging request narrowed to one dossier number, with the inherited paging fields.
 */
namespace sellavan.Shared.HttpRequestModels.AuctionMessages;

public class GetMessagesPagedListByDossierNumberRequestModel : GetMessagesPagedListRequestModel
{
    public int DossierNumber { get; set; }
}
