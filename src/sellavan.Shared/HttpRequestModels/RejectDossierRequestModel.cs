/*
 * Rejects a dossier by id with a free-text reason.
 */
namespace sellavan.Shared.HttpRequestModels;
public class RejectDossierRequestModel
{
    public string DossierId { get; set; }
    public string ReasonForReject { get; set; }
}
