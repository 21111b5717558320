/*
 * Validation query over a required date range, filtered by dossier type codes and supervisor
 * strings.
 */
namespace sellavan.Shared.HttpRequestModels;
public class GetValidateDossiersRequestModel
{
    public DateTime DateFrom { get; set; }
    public DateTime DateTo { get; set; }
    public IEnumerable<int> DossierTypes { get; set; }
    public IEnumerable<string> Supervisors { get; set; }
}
