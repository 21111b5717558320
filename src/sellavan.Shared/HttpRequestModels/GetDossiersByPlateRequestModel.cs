/*
 * Dossier list request that adds a plate to the inherited status and paging fields.
 */
namespace sellavan.Shared.HttpRequestModels;
public class GetDossiersByPlateRequestModel : GetDossiersRequestModel
{
    public string Plate { get; set; }
}
