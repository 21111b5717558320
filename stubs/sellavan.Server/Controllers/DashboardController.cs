// Stand-in back end: the supervisors' dashboard, computed from the dossiers of the period.
using Microsoft.AspNetCore.Mvc;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;

namespace sellavan.Server.Controllers;

[ApiController]
[Route("api/[controller]/[action]")]
public class DashboardController(Store store) : ControllerBase
{
    /// <summary>
    /// The data is computed when it is asked for, so it is always ready.
    /// </summary>
    [HttpGet]
    public StringJsonResult UserConnectedToDashboard(string? dateFrom, string? dateTo) => new() { Result = "" };

    private IEnumerable<Dossier> InPeriod(DateTime from, DateTime to, int? vehicleSubType) =>
        store.Dossiers.Where(e => e.ParentId == null && e.Info.CreationDate.Date >= from.Date && e.Info.CreationDate.Date <= to.Date
                                  && (vehicleSubType == null || e.Vehicle.SubType == vehicleSubType));

    /// <summary>
    /// One dashboard per supervisor, from the dossiers it handles that were opened in the period.
    /// </summary>
    [HttpPost]
    public DashboardData GetDashboardDataNew(GetDashboardDataRequestModel model)
    {
        lock (store)
        {
            var data = new DashboardData();
            foreach (var supervisor in store.Users.Where(e => e.Role == "Supervisor"))
            {
                var dossiers = InPeriod(model.DateFrom, model.DateTo, model.VehicleSubType).Where(e => e.Supervisor == supervisor.UserName).ToList();
                var validated = dossiers.Select(e => (Dossier: e, Estimate: store.ApprovedOrSingleReceived(e)))
                    .Where(e => e.Dossier.ValidationDate != null && e.Estimate?.AuctionStatus == DossierDetail.AuctionStatus.EstimateConfirmed).ToList();
                var dashboard = new UserDashboard { UserName = supervisor.UserName };
                foreach (var (status, label) in Store.CounterStatuses.Where(e => e.Status != 12))
                {
                    var count = Store.WithStatus(dossiers, status).Count();
                    if (count > 0)
                        dashboard.Counters.Add(new DossierCounter { Status = status, StatusLabel = label, DossierCount = count });
                }
                foreach (var status in AuctionStatusVendors.AllStatus)
                {
                    var vendors = new AuctionStatusVendors { AuctionStatus = status };
                    foreach (var group in Store.WithStatus(dossiers, status).SelectMany(store.Children).GroupBy(e => e.RepairerId))
                    {
                        vendors.Vendors.Add(new RepairerCounter { RepairerId = group.Key, RepairerName = store.Repairers.First(e => e.Id == group.Key).Name, Counter = group.Count() });
                    }
                    dashboard.RepairersCounters.Add(vendors);
                }
                foreach (var day in validated.GroupBy(e => e.Dossier.ValidationDate!.Value.ToString("yyyy.MM.dd")).OrderBy(e => e.Key))
                {
                    dashboard.Spendings.Add(new Spending { Day = day.Key, Total = (double)day.Sum(e => e.Estimate!.TotalAmount), Average = (double)day.Average(e => e.Estimate!.TotalAmount) });
                    foreach (var type in day.GroupBy(e => e.Dossier.Info.DossierType))
                    {
                        dashboard.SupervisorsCounters.Add(new SupervisorCounters
                        {
                            Day = day.Key,
                            DossierType = type.Key,
                            DossiersTotal = type.Count(),
                            SpendingTotal = (double)type.Sum(e => e.Estimate!.TotalAmount),
                            SpendingAverage = (double)type.Average(e => e.Estimate!.TotalAmount)
                        });
                    }
                }
                data.UsersDashboards.Add(dashboard);
            }
            return data;
        }
    }

    /// <summary>
    /// The dossiers validated in the period, of the chosen types and supervisors.
    /// </summary>
    [HttpPost]
    public Base64FileResult GetValidateDossiers(GetValidateDossiersRequestModel model)
    {
        lock (store)
        {
            return Files.Excel(store.Dossiers.Where(e => e.ParentId == null && e.ValidationDate?.Date >= model.DateFrom.Date && e.ValidationDate?.Date <= model.DateTo.Date
                                                          && (model.DossierTypes ?? []).Contains(e.Info.DossierType) && (model.Supervisors ?? []).Contains(e.Supervisor))
                .OrderBy(e => e.Info.DossierNumber)
                .Select(e => (Dossier: e, Estimate: store.ApprovedOrSingleReceived(e)))
                .Select(e => new Dictionary<string, object?>
                {
                    ["Numero"] = e.Dossier.Info.DossierNumber,
                    ["Tipo"] = e.Dossier.Info.DossierType,
                    ["Targa"] = e.Dossier.Vehicle.Plate,
                    ["Supervisore"] = e.Dossier.Supervisor,
                    ["Riparatore"] = e.Estimate?.RepairerName,
                    ["Validazione"] = e.Dossier.ValidationDate,
                    ["Totale"] = e.Estimate?.TotalAmount
                }));
        }
    }
}
