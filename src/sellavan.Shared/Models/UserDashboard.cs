/*
 * Holds one user's dashboard: dossier counters, per-status repairer counters, spendings and
 * supervisor counters, all starting as empty lists. GetTopVendors ranks repairers across chosen
 * statuses. GetSupervisorsCountersGroupedByDossierType merges daily counters across chosen dossier
 * types.
 */
using System.Linq;

namespace sellavan.Shared.Models
{
    public class UserDashboard
    {
        public UserDashboard()
        {
            Counters = new List<DossierCounter>();
            RepairersCounters = new List<AuctionStatusVendors>();
            Spendings = new List<Spending>();
            SupervisorsCounters = new List<SupervisorCounters>();
        }
        public string UserName { get; set; }
        public ICollection<DossierCounter> Counters { get; set; }
        public ICollection<AuctionStatusVendors> RepairersCounters { get; set; }
        /// <summary>
        /// Flattens the vendors of every status in dossiersStatus, sums counts per RepairerName,
        /// sorts by count in descending order and keeps the top five. It then always appends an
        /// "altri" row holding the rest. Counts 9, 8, 7, 6, 5, 4, 3 give the first five plus an
        /// altri row of 7, and with five or fewer names altri is 0. The stable sort keeps
        /// first-seen order on ties. Grouped rows keep RepairerId 0, and a null RepairersCounters
        /// gives an empty list.
        /// </summary>
        public ICollection<RepairerCounter> GetTopVendors(IEnumerable<int> dossiersStatus)
        {
            var result = new List<RepairerCounter>();
            if (RepairersCounters != null)
            {
                var flatList = new List<RepairerCounter>();

                foreach (var r in RepairersCounters.Where(a => dossiersStatus.Contains(a.AuctionStatus)))
                {
                    foreach (var c in r.Vendors)
                    {
                        flatList.Add(c);
                    }
                }

                var groupedList = flatList.GroupBy(a => a.RepairerName).Select(a => new RepairerCounter() { Counter = a.Sum(b => b.Counter), RepairerName = a.Key }).OrderByDescending(a => a.Counter).ToList();

                result.AddRange(groupedList.Take(5));

                var others = groupedList.Skip(5); // skippo le prime 5

                result.Add(new RepairerCounter() { RepairerId = 0, RepairerName = "altri", Counter = others.Sum(a => a.Counter) });

            }
            return result;
        }
        public ICollection<Spending> Spendings { get; set; }
        public ICollection<SupervisorCounters> SupervisorsCounters { get; set; }
        /// <summary>
        /// Filters to the given dossier types, groups by Day, sums the totals and recomputes the
        /// average as total spending over total dossiers, then orders by the Day string. Rows with
        /// spending 100 over 4 dossiers and 50 over 1 give an average of 30. Zero dossiers make the
        /// double division yield Infinity or NaN rather than throw.
        /// </summary>
        public ICollection<SupervisorCounters> GetSupervisorsCountersGroupedByDossierType(int[] dossierTypes)
        {
            var data = SupervisorsCounters.Where(a => dossierTypes.Contains(a.DossierType)).GroupBy(c => new { Day = c.Day }).Select(a => new SupervisorCounters()
            {
                Day = a.Key.Day,
                SpendingAverage = a.Sum(b => b.SpendingTotal) / a.Sum(b => b.DossiersTotal),
                SpendingTotal = a.Sum(b => b.SpendingTotal),
                DossiersTotal = a.Sum(b => b.DossiersTotal)
            }).OrderBy(a => a.Day).ToList();

            return data;
        }

    }
}
