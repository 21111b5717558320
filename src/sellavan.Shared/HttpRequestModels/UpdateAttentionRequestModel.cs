/*
 * Sets an attention action id on a dossier.
 */
namespace sellavan.Shared.HttpRequestModels;
public class UpdateAttentionRequestModel
{
    public string DossierId { get; set; }
    public int AttentionActionsID { get; set; }
}
