/*
 * One list of order summaries paired with a separate TotalRows count.
 */
namespace sellavan.Shared.Models;

public class PartsOrdersWithTotalRows
{
    public IEnumerable<PartsOrderInfo> List { get; set; } = null!;
    public int TotalRows { get; set; }
}
