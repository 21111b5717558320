/*
 * Declares two summary statistic kinds with fixed integer values 13 and 14.
 */
namespace sellavan.Shared.HttpRequestModels
{
    public enum SummaryStatisticType
    {        
        TotalsSummary = 13,        
        WorkedSummary = 14,        
    }
}
