/*
 * Dossier export requests filtered by status, with variants by plate or by repairer. ToExcel has
 * only a getter and is always true.
 */
namespace sellavan.Shared.HttpRequestModels;
public class GetDossiersFileByPlateRequestModel : GetDossiersFileRequestModel
{
    public string Plate { get; set; }
}

public class GetDossiersFileByRepairerRequestModel : GetDossiersFileRequestModel
{
    public int RepairerId { get; set; }
}

public class GetDossiersFileRequestModel
{
    public int DossierStatus { get; set; }
    public bool ToExcel { get; } = true;
}
