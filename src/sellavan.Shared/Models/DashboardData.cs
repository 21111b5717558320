/*
 * Holds one dashboard per user and builds a combined dashboard when several user names are
 * requested. GetDashboardForUsers filters UsersDashboards by name, merges their collections and
 * sums dossier counts per status. GetSupervisors lists the stored user names, and
 * GetMockDashboardData builds an instance from JSON.
 */
using System.Linq;
using System.Text.Json;

namespace sellavan.Shared.Models
{
    public class DashboardData
    {
        public const string UPDATING_DASHBOARD_DATA = "UpdatingDashboardData";

        public DashboardData()
        {
            UsersDashboards = new List<UserDashboard>();
        }

        public ICollection<UserDashboard> UsersDashboards { get; set; }
        /// <summary>
        /// Returns null when either argument is null. A single name returns that user's stored
        /// dashboard, or null if there is none. Any other count, including zero, builds a new
        /// dashboard named after the comma-joined names.
        /// </summary>
        public UserDashboard GetDashboardForUsers(string[] usersNames)
        {
            if (UsersDashboards != null && usersNames != null)
            {
                if (usersNames.Count() == 1)
                {
                    return UsersDashboards.FirstOrDefault(a => a.UserName == usersNames[0]);
                }
                else
                {
                    var dash = new UserDashboard();
                    dash.UserName = string.Join(", ", usersNames);

                    foreach (var a in UsersDashboards.Where(a => usersNames.Contains(a.UserName)))
                    {
                        // Concat keeps every user's counters: DossierCounter equality is by status
                        // alone, so a union would drop the other users' counts before summing.
                        dash.Counters = dash.Counters.Concat(a.Counters).ToList();
                        // AuctionStatusVendors and SupervisorCounters keep default reference
                        // equality, so Union here drops only repeated instances. Spendings is not
                        // merged and stays empty on the combined dashboard.
                        dash.RepairersCounters = dash.RepairersCounters.Union(a.RepairersCounters).ToList();
                        dash.SupervisorsCounters = dash.SupervisorsCounters.Union(a.SupervisorsCounters).ToList();
                    }
                    // Sums counts per status and label. User A with status 2 count 3 and user B
                    // with status 2 count 4 give one row with a count of 7.
                    dash.Counters = dash.Counters.GroupBy(c => new { c.Status, c.StatusLabel }).Select(a => new DossierCounter()
                    {
                        Status = a.Key.Status,
                        StatusLabel = a.Key.StatusLabel,
                        DossierCount = a.Sum(b => b.DossierCount)
                    }).ToList();
                    return dash;
                }
            }
            return null;
        }

        public IEnumerable<string> GetSupervisors()
        {
            return UsersDashboards.Select(a => a.UserName);
        }

        public static DashboardData GetMockDashboardData(string json)
        {
            // Uses System.Text.Json default options, so JSON property names must match case
            // exactly.
            return JsonSerializer.Deserialize<DashboardData>(json);
        }
    }
}
