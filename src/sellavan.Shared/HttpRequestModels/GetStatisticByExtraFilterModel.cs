/*
 * Statistics request for one extra filter id over optional dates, with an Extended flag.
 */
namespace sellavan.Shared.HttpRequestModels;
public class GetStatisticByExtraFilterModel
{
    public int EtraFilterId { get; set; }
    public DateTime? DateFrom { get; set; }
    public DateTime? DateTo { get; set; }
    public bool Extended { get; set; }
}
