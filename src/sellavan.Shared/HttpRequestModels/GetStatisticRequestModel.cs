/*
 * A statistics request picks a StatisticType and may set start and end dates; the repairer variant
 * adds a repairer id. The enum values are set explicitly from 1 to 12, so 0 is not a named member.
 */
namespace sellavan.Shared.HttpRequestModels;

public enum StatisticType
{
    Opened = 1,
    DevelopedByAuthority = 2,
    AssignedByLocation = 3,
    Validated = 4,
    Closed = 5,
    Invoiced = 6,
    Late = 7,
    Suppliers = 8,
    PartsOrders = 9,
    Details = 10,
    WithOrders = 11,
    Agreements = 12
}

public class GetStatisticRequestModel
{
    public StatisticType Type { get; set; }
    public DateTime? DateFrom { get; set; }
    public DateTime? DateTo { get; set; }
}

public class GetStatisticByRepairerRequestModel : GetStatisticRequestModel
{
    public int RepairerId { get; set; }
}
