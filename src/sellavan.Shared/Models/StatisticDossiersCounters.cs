/*
 * Monthly Totals and Worked counts. Period has no zero padding, so Month 3 gives "3/" followed by
 * the year.
 */
namespace sellavan.Shared.Models;
public class StatisticDossiersCounters
{
    public int Month { get; set; }
    public int Year { get; set; }
    public int Totals { get; set; }

    public int Worked { get; set; }

    public string Period => $"{Month}/{Year}";
}
