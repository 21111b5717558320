/*
 * Two counter request bodies: one keyed by repairer id, the other by optional start and end dates.
 */
namespace sellavan.Shared.HttpRequestModels;
public class GetDossiersCountersByRepairerRequestModel
{
    public int RepairerId { get; set; }
}

public class GetDossiersCountersRequestModel
{
    public DateTime? DateFrom { get; set; }
    public DateTime? DateTo { get; set; }
}
