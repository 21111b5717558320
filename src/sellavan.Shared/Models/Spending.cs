/*
 * One day's spending figures, holding the average and the total.
 */
using System.ComponentModel.DataAnnotations;

namespace sellavan.Shared.Models
{
    public class Spending
    {
        public string Day { get; set; }
        public double Average { get; set; }
        public double Total { get; set; }
    }
}
