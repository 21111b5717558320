/*
 * Lazily yields running totals of a double sequence, so 1, 2, 3 gives 1, 3, 6.
 */
namespace sellavan.Shared.Helpers;

public static class LinqExtensions
{
    public static IEnumerable<double> CumulativeSum(this IEnumerable<double> sequence)
    {
        double sum = 0;
        foreach (var item in sequence)
        {
            sum += item;
            yield return sum;
        }
    }
}
