/*
 * Wraps a full DossierDetail; nullable warnings are turned off for the class below.
 */
using sellavan.Shared.Models;

namespace sellavan.Shared.HttpRequestModels;

#nullable disable
public class SendDossierToSupervisorRequestModel
{
    public DossierDetail DossierDetail { get; set; }
}
