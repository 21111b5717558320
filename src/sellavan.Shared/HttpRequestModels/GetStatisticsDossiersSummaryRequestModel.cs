/*
 * Summary statistics request for one month and year, with a SummaryStatisticType.
 */
namespace sellavan.Shared.HttpRequestModels;

public class GetStatisticsDossiersSummaryRequestModel
{
    public int Month { get; set; }
    public int Year { get; set; }
    public SummaryStatisticType Type { get; set; }
}
