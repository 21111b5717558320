/*
 * Sets an extra filter id on a dossier.
 */
namespace sellavan.Shared.HttpRequestModels;

public class UpdateExtraFilterRequestModel
{
    public string DossierId { get; set; }
    public int ExtraFilterId { get; set; }
}
