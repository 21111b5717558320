/*
 * Dossier list request that adds a repairer id to the inherited status and paging fields.
 */
namespace sellavan.Shared.HttpRequestModels;
public class GetDossiersByRepairerRequestModel : GetDossiersRequestModel
{
    public int RepairerId { get; set; }
}
