/*
 * Sets the OnRent flag of a dossier.
 */
namespace sellavan.Shared.HttpRequestModels;

public class UpdateOnRentRequestModel
{
    public string DossierId { get; set; }
    public bool OnRent { get; set; }
}
