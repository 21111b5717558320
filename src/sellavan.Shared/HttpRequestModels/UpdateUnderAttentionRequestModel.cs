/*
 * Sets the UnderAttention flag of a dossier.
 */
namespace sellavan.Shared.HttpRequestModels;

public class UpdateUnderAttentionRequestModel
{
    public string DossierId { get; set; }
    public bool UnderAttention { get; set; }
}
