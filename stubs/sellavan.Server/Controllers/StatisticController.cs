// Stand-in back end: the statistics, computed from the dossiers, estimates and orders of the period.
using Microsoft.AspNetCore.Mvc;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;

namespace sellavan.Server.Controllers;

[ApiController]
[Route("api/[controller]/[action]")]
public class StatisticController(Store store) : ControllerBase
{
    [HttpGet]
    public IEnumerable<Repairer> GetRepairers() => store.Repairers;

    /// <summary>
    /// Whole days: a missing bound is today.
    /// </summary>
    private static bool InPeriod(DateTime? date, DateTime? from, DateTime? to) =>
        date != null && date.Value.Date >= (from ?? DateTime.Today).Date && date.Value.Date <= (to ?? DateTime.Today).Date;

    private static Dictionary<string, object?> DossierRow(Store store, Dossier dossier)
    {
        var estimate = store.ApprovedOrSingleReceived(dossier);
        return new Dictionary<string, object?>
        {
            ["Numero"] = dossier.Info.DossierNumber,
            ["Stato"] = dossier.Info.AuctionStatus,
            ["Tipo"] = dossier.Info.DossierType,
            ["Targa"] = dossier.Vehicle.Plate,
            ["Modello"] = dossier.Vehicle.ModelDes,
            ["Centro"] = dossier.Location,
            ["Supervisore"] = dossier.Supervisor,
            ["Riparatore"] = estimate?.RepairerName,
            ["Apertura"] = dossier.Info.CreationDate,
            ["Validazione"] = dossier.ValidationDate,
            ["Chiusura"] = dossier.ClosedDate,
            ["Totale"] = estimate?.TotalAmount
        };
    }

    private static Dictionary<string, object?> OrderRow(Store store, PartsOrder order) => new()
    {
        ["Nr ordine"] = order.Id,
        ["Nr pratica"] = store.FindDossier(order.RepairerDossierId)?.Info.DossierNumber,
        ["Fornitore"] = order.SupplierName,
        ["Data creazione"] = order.CreationDate,
        ["Totale"] = order.TotalAmount,
        ["Totale riparatore"] = order.RepairerTotalAmount,
        ["Totale concordato"] = order.TotalAmountAgreed,
        ["Data chiusura"] = order.ClosingDate
    };

    /// <summary>
    /// The rows of a report: dossiers by the date its type names, or orders, in the period.
    /// </summary>
    private Base64FileResult Report(GetStatisticRequestModel model, Func<Dossier, bool> dossiers, Func<PartsOrder, bool> orders)
    {
        var parents = store.Dossiers.Where(e => e.ParentId == null).Where(dossiers).OrderBy(e => e.Info.DossierNumber).ToList();
        var allOrders = store.PartsOrders.Where(orders).OrderBy(e => e.Id).ToList();
        bool In(DateTime? date) => InPeriod(date, model.DateFrom, model.DateTo);
        IEnumerable<Dictionary<string, object?>> Rows(Func<Dossier, DateTime?> date) => parents.Where(e => In(date(e))).Select(e => DossierRow(store, e));
        var rows = model.Type switch
        {
            StatisticType.Opened => Rows(e => e.Info.CreationDate),
            StatisticType.DevelopedByAuthority => Rows(e => e.Info.OL_SendToAuthorityDate),
            StatisticType.AssignedByLocation => Rows(e => e.Info.AuctionCreatedDate),
            StatisticType.Validated => Rows(e => e.ValidationDate),
            StatisticType.Closed => Rows(e => e.ClosedDate),
            StatisticType.Invoiced => Rows(e => e.Info.InvoiceOL_AcceptedDate),
            StatisticType.Late => Rows(e => e.IsLate ? e.ExpectedDeliveryDate : null),
            StatisticType.Suppliers => allOrders.Where(e => In(e.CreationDate)).GroupBy(e => e.SupplierName).Select(e => new Dictionary<string, object?>
            {
                ["Fornitore"] = e.Key, ["Ordini"] = e.Count(), ["Totale"] = e.Sum(o => o.TotalAmount), ["Totale concordato"] = e.Sum(o => o.TotalAmountAgreed ?? 0)
            }),
            StatisticType.PartsOrders => allOrders.Where(e => In(e.CreationDate)).Select(e => OrderRow(store, e)),
            StatisticType.Details => parents.Where(e => In(e.Info.CreationDate)).SelectMany(e => (store.ApprovedOrSingleReceived(e)?.EstimateDetails ?? []).Select(r => new Dictionary<string, object?>
            {
                ["Numero"] = e.Info.DossierNumber, ["Codice"] = r.Partnumber, ["Descrizione"] = r.Description, ["Quantità"] = r.Quantity, ["Prezzo"] = r.Price, ["Netto"] = r.RowTotal
            })),
            StatisticType.WithOrders => parents.Where(p => allOrders.Any(o => In(o.CreationDate) && store.FindDossier(o.RepairerDossierId)?.ParentId == p.Id)).Select(e => DossierRow(store, e)),
            StatisticType.Agreements => allOrders.Where(e => e.TotalAmountAgreed != null && In(e.ClosingDate)).Select(e => OrderRow(store, e)),
            _ => []
        };
        return Files.Excel(rows);
    }

    [HttpPost]
    public Base64FileResult GetStatistic(GetStatisticRequestModel model)
    {
        lock (store) return Report(model, _ => true, _ => true);
    }

    [HttpPost]
    public Base64FileResult GetStatisticByRepairer(GetStatisticByRepairerRequestModel model)
    {
        lock (store) return Report(model, e => e.AppointedRepairerIds.Contains(model.RepairerId), e => store.FindDossier(e.RepairerDossierId)?.RepairerId == model.RepairerId);
    }

    /// <summary>
    /// Worked: validated or closed.
    /// </summary>
    private static DateTime? Worked(Dossier dossier) => dossier.ValidationDate ?? dossier.ClosedDate;

    [HttpPost]
    public Base64FileResult GetStatisticsDossiersSummary(GetStatisticsDossiersSummaryRequestModel model)
    {
        lock (store)
        {
            bool InMonth(DateTime? date) => date?.Month == model.Month && date?.Year == model.Year;
            return Files.Excel(store.Dossiers.Where(e => e.ParentId == null)
                .Where(e => model.Type == SummaryStatisticType.WorkedSummary ? InMonth(Worked(e)) : InMonth(e.Info.CreationDate))
                .OrderBy(e => e.Info.DossierNumber).Select(e => DossierRow(store, e)));
        }
    }

    /// <summary>
    /// One row per month of the period: dossiers opened in it, and dossiers worked in it.
    /// </summary>
    [HttpPost]
    public IEnumerable<StatisticDossiersCounters> GetStatisticsDossiersCounters(GetStatisticsDossiersCountersRequestModel model)
    {
        lock (store)
        {
            var parents = store.Dossiers.Where(e => e.ParentId == null).ToList();
            var from = (model.DateFrom ?? DateTime.Today).Date;
            var to = (model.DateTo ?? DateTime.Today).Date;
            var rows = new List<StatisticDossiersCounters>();
            for (var month = new DateTime(from.Year, from.Month, 1); month <= to; month = month.AddMonths(1))
            {
                bool In(DateTime? date) => date?.Year == month.Year && date?.Month == month.Month && InPeriod(date, from, to);
                rows.Add(new StatisticDossiersCounters
                {
                    Month = month.Month,
                    Year = month.Year,
                    Totals = parents.Count(e => In(e.Info.CreationDate)),
                    Worked = parents.Count(e => In(Worked(e)))
                });
            }
            return rows;
        }
    }

    /// <summary>
    /// The dossiers of one extra filter opened in the period; extended, with the estimate's figures.
    /// </summary>
    [HttpPost]
    public Base64FileResult GetStatisticByExtraFilter(GetStatisticByExtraFilterModel model)
    {
        lock (store)
        {
            return Files.Excel(store.Dossiers.Where(e => e.ParentId == null && e.Info.ExtraFilterId == model.EtraFilterId && InPeriod(e.Info.CreationDate, model.DateFrom, model.DateTo))
                .OrderBy(e => e.Info.DossierNumber).Select(e =>
                {
                    var row = DossierRow(store, e);
                    row["Filtro"] = store.ExtraFilters.FirstOrDefault(f => f.Id == e.Info.ExtraFilterId)?.Description;
                    if (model.Extended)
                    {
                        var estimate = store.ApprovedOrSingleReceived(e);
                        row["Ricambi"] = estimate?.PartsAmount;
                        row["Manodopera"] = estimate?.LabourAmount;
                        row["Intervento"] = e.Info.Note;
                    }
                    return row;
                }));
        }
    }

    [HttpPost]
    public Base64FileResult GetInvoiceReport(GetInvoiceReportModel model)
    {
        lock (store)
        {
            return Files.Excel(store.Dossiers.Where(e => e.ParentId == null && InPeriod(e.Info.InvoiceOL_AcceptedDate, model.DateFrom, model.DateTo))
                .OrderBy(e => e.Info.DossierNumber).Select(e =>
                {
                    var row = DossierRow(store, e);
                    row["Fatturazione"] = e.Info.InvoiceOL_AcceptedDate;
                    return row;
                }));
        }
    }
}
