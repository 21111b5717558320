/*
 * Groups per-repairer counters under one auction status. RepairerCounter holds one repairer's
 * count and compares by id and count.
 */
namespace sellavan.Shared.Models
{
    public class AuctionStatusVendors
    {
        /// <summary>
        /// A static list of status codes shared by every instance. Each of its values is also a key
        /// in DossierCounter.Colors.
        /// </summary>
        public static IEnumerable<int> AllStatus = new List<int>() { 2, 13, 3, 9, 10, 11, 8, 20, 200 };
        public int AuctionStatus { get; set; }

        public ICollection<RepairerCounter> Vendors { get; set; }

        public AuctionStatusVendors()
        {
            Vendors = new List<RepairerCounter>();
        }
    }

    public class RepairerCounter
    {
        public int RepairerId { get; set; }
        public string RepairerName { get; set; }
        public int Counter { get; set; }
        /// <summary>
        /// Equality ignores RepairerName: two counters match when both RepairerId and Counter are
        /// equal. GetHashCode sums the same two fields, so equal objects hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            var c = obj as RepairerCounter;

            return this.RepairerId == c.RepairerId && this.Counter == c.Counter;
        }

        public override int GetHashCode()
        {
            return RepairerId.GetHashCode() + Counter.GetHashCode();
        }
    }
}
