// Stand-in back end: parts orders to the suppliers for a repairer's estimate.
using Microsoft.AspNetCore.Mvc;
using sellavan.Shared.HttpRequestModels.Orders;
using sellavan.Shared.Models;

namespace sellavan.Server.Controllers;

[ApiController]
[Route("api/[controller]/[action]")]
public class OrderController(Store store) : ControllerBase
{
    private static StringJsonResult Success(string result = "") => new() { Result = result };
    private static StringJsonResult Failure(string message) => new() { Result = message, ErrorLevel = 2 };

    /// <summary>
    /// Authorises the repairer's estimate, as the dossier's authorisation does, before its parts are ordered.
    /// </summary>
    [HttpGet]
    public StringJsonResult AuthorizeDamageEstimateWithOrder(string dossierId)
    {
        lock (store)
        {
            if (store.ReceivedEstimate(dossierId) is not var (child, parent))
                return Failure("Il preventivo non è stato ricevuto.");
            store.Authorize(child, parent);
            child.Estimate!.ProcessedThrough = "Rete ricambi";
            parent.AddHistory($"preventivo di {child.Estimate.RepairerName} autorizzato con ordine ricambi", User.Identity?.Name);
            return Success();
        }
    }

    [HttpGet]
    public IEnumerable<PartsOrderSupplier> GetSuppliers() => store.Suppliers.Select(e => new PartsOrderSupplier { Id = e.Id, Name = e.Name });

    /// <summary>
    /// The supplier's price for each row of the repairer's estimate that it sells.
    /// </summary>
    [HttpPost]
    public GetSupplierPartsPriceResult GetSupplierPartsPrice(GetSupplierPartsPriceRequestModel model)
    {
        lock (store)
        {
            var supplier = store.Suppliers.FirstOrDefault(e => e.Id == model.PartsOrderSupplier?.Id);
            var estimate = store.FindDossier(model.DossierId)?.Estimate;
            var result = new GetSupplierPartsPriceResult { SupplierInfo = supplier?.SupplierInfo };
            if (supplier == null || estimate == null)
                return result;
            foreach (var row in estimate.EstimateDetails)
            {
                var price = supplier.PriceList.FirstOrDefault(e => e.PartNumber == row.Partnumber);
                if (price != null)
                {
                    result.Parts.Add(new GetSupplierPartsPriceResult.Part
                    {
                        PartNumber = price.PartNumber, Description = price.Description ?? row.Description, Quantity = (int)row.Quantity,
                        Price = price.Price, Discount = price.Discount, DamageEstimateDetailId = row.Id
                    });
                }
            }
            return result;
        }
    }

    /// <summary>
    /// The order's id; 1 warns when some parts were left out, above 1 nothing is stored.
    /// </summary>
    [HttpPost]
    public StringJsonResult CreateOrder(CreatePartsOrderRequestModel model)
    {
        lock (store)
        {
            var estimate = store.FindDossier(model.RepairerDossierId)?.Estimate;
            var supplier = store.Suppliers.FirstOrDefault(e => e.Id == model.SupplierId);
            var parts = (model.Parts ?? []).Where(e => e.Quantity > 0).ToList();
            if (estimate == null || supplier == null)
                return Failure("Pratica del riparatore o fornitore non trovati.");
            if (parts.Count == 0)
                return Failure("Nessun ricambio da ordinare.");
            var order = new PartsOrder
            {
                Id = store.PartsOrders.Select(e => e.Id).DefaultIfEmpty(0).Max() + 1,
                RepairerDossierId = model.RepairerDossierId,
                SupplierId = supplier.Id,
                SupplierName = supplier.Name,
                CreationDate = DateTime.Now,
                Parts = parts,
                TotalAmount = Math.Round(parts.Sum(e => e.Quantity * (e.Price - e.Price * e.Discount / 100)), 2),
                RepairerTotalAmount = (decimal)estimate.EstimateDetails.Where(r => parts.Any(e => e.DamageEstimateDetailId == r.Id)).Sum(r => r.RowTotal)
            };
            store.PartsOrders.Add(order);
            return parts.Count < (model.Parts ?? []).Count()
                ? new StringJsonResult { Result = $"Ordine {order.Id} creato senza i ricambi a quantità zero.", ErrorLevel = 1 }
                : Success(order.Id.ToString());
        }
    }

    /// <summary>
    /// Records the mails to the repairer and to the supplier of the dossier's last order.
    /// </summary>
    [HttpGet]
    public StringJsonResult SendMailAuthorizedOrder(string dossierId)
    {
        lock (store)
        {
            var order = store.PartsOrders.LastOrDefault(e => e.RepairerDossierId == dossierId);
            var repairer = store.Repairers.FirstOrDefault(e => e.Id == store.FindDossier(dossierId)?.RepairerId);
            if (order == null || repairer == null)
                return Failure("Nessun ordine da comunicare.");
            store.Outbox.Add(new OutboxMail(dossierId, "Ordine autorizzato", repairer.Email!, DateTime.Now));
            store.Outbox.Add(new OutboxMail(dossierId, "Ordine ricambi", store.Suppliers.First(e => e.Id == order.SupplierId).SupplierInfo!, DateTime.Now));
            return Success();
        }
    }

    [HttpPost]
    public StringJsonResult CloseOrder(ClosePartsOrderRequestModel model)
    {
        lock (store)
        {
            var order = store.PartsOrders.FirstOrDefault(e => e.Id == model.OrderId);
            if (order == null)
                return Failure("Ordine non trovato.");
            order.TotalAmountAgreed = model.TotalAmountAgreed;
            order.DeliveryDate = model.DeliveryDate;
            order.SupplierOrderBase64_pdf = model.SupplierOrderBase64_pdf;
            order.ClosingDate = DateTime.Now;
            return Success();
        }
    }

    /// <summary>
    /// The orders that pass the filters, newest first; closed ones only when all are asked for.
    /// </summary>
    private IEnumerable<PartsOrder> Filter(GetPartsOrdersRequestModel model, bool openOnly) =>
        store.PartsOrders
            .Where(e => !openOnly || e.ClosingDate == null)
            .Where(e => model.CreationDateFrom == null || e.CreationDate.Date >= model.CreationDateFrom.Value.Date)
            .Where(e => model.CreationDateTo == null || e.CreationDate.Date <= model.CreationDateTo.Value.Date)
            .Where(e => string.IsNullOrWhiteSpace(model.Plate) || string.Equals(store.FindDossier(e.RepairerDossierId)?.Vehicle.Plate, model.Plate.Trim(), StringComparison.OrdinalIgnoreCase))
            .Where(e => model.SupplierId == 0 || e.SupplierId == model.SupplierId)
            .OrderByDescending(e => e.CreationDate);

    private PartsOrdersWithTotalRows Page(IEnumerable<PartsOrder> orders, GetPartsOrdersRequestModel model)
    {
        var rows = orders.ToList();
        return new PartsOrdersWithTotalRows { List = Store.PageOf(rows, model.PageNumber, model.PageSize).Select(store.ToOrderInfo).ToList(), TotalRows = rows.Count };
    }

    [HttpPost]
    public PartsOrdersWithTotalRows GetOrders(GetPartsOrdersRequestModel model)
    {
        lock (store) return Page(Filter(model, !model.AllOrders), model);
    }

    [HttpPost]
    public PartsOrdersWithTotalRows GetOpenedOrders(GetPartsOrdersRequestModel model)
    {
        lock (store) return Page(Filter(model, true), model);
    }

    /// <summary>
    /// The orders of a repairer's dossier, or of its parent's, open and closed.
    /// </summary>
    [HttpPost]
    public PartsOrdersWithTotalRows GetOrderByDossierNumber(GetPartsOrdersByDossierNumberRequestModel model)
    {
        lock (store)
        {
            return Page(store.PartsOrders.Where(e =>
            {
                var child = store.FindDossier(e.RepairerDossierId);
                return child?.Info.DossierNumber == model.DossierNumber || store.FindDossier(child?.ParentId)?.Info.DossierNumber == model.DossierNumber;
            }).OrderByDescending(e => e.CreationDate), model);
        }
    }

    [HttpGet]
    public PartsOrderDetail? GetOrderDetail(int orderId)
    {
        lock (store)
        {
            var order = store.PartsOrders.FirstOrDefault(e => e.Id == orderId);
            if (order == null)
                return null;
            var child = store.FindDossier(order.RepairerDossierId);
            var parent = store.FindDossier(child?.ParentId);
            return new PartsOrderDetail
            {
                OrderId = order.Id,
                CreationDate = order.CreationDate.ToString("dd/MM/yyyy HH:mm"),
                DeliveryDate = order.DeliveryDate,
                ParentDossierId = parent?.Id!,
                ParentDossierNumber = parent?.Info.DossierNumber ?? 0,
                DossierNumber = child?.Info.DossierNumber ?? 0,
                VehiclePlate = child?.Vehicle.Plate!,
                VehicleModel = child?.Vehicle.ModelDes!,
                Supplier = order.SupplierName,
                Repairer = child?.Estimate?.RepairerName!,
                Parts = order.Parts.Select(e => new PartsOrderDetail.Part { PartNumber = e.PartNumber, Description = e.Description, Quantity = e.Quantity, Price = e.Price, Discount = e.Discount }).ToList(),
                TotalAmount = order.TotalAmount,
                TotalAmountAgreed = order.TotalAmountAgreed,
                SupplierOrderBase64_pdf = order.SupplierOrderBase64_pdf
            };
        }
    }

    [HttpGet]
    public PartsOrderInfo? GetOrderByDossierId(string dossierId)
    {
        lock (store)
        {
            var order = store.PartsOrders.LastOrDefault(e => e.RepairerDossierId == dossierId);
            return order == null ? null : store.ToOrderInfo(order);
        }
    }

    [HttpPost]
    public Base64FileResult GetOrdersExcel(GetPartsOrdersRequestModel model)
    {
        lock (store)
        {
            return Files.Excel(Filter(model, !model.AllOrders).Select(store.ToOrderInfo).Select(e => new Dictionary<string, object?>
            {
                ["Nr ordine"] = e.OrderId,
                ["Data creazione"] = e.CreationDate,
                ["Nr pratica"] = e.DossierNumber,
                ["Targa"] = e.VehiclePalte,
                ["Modello"] = e.VehicleModel,
                ["Fornitore"] = e.Supplier,
                ["Totale riparatore"] = e.RepairerTotalAmount,
                ["Totale"] = e.TotalAmount,
                ["Totale concordato"] = e.TotalAmountAgreed,
                ["Data consegna"] = e.DeliveryDate,
                ["Data chiusura"] = e.ClosingDate
            }));
        }
    }
}
