/*
 * Parts order list request narrowed to one dossier number.
 */
namespace sellavan.Shared.HttpRequestModels.Orders;
public class GetPartsOrdersByDossierNumberRequestModel : GetPartsOrdersRequestModel
{
    public int DossierNumber { get; set; }
}
