/*
 * Turns the supplier prices it is given into a parts order request and hands it to the parent
 * through OnCreateOrder; sending the order is up to the parent.
 */
using sellavan.Shared.HttpRequestModels.Orders;
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Components;

namespace sellavan.Client.Components;

/// <summary>
/// One supplier's prices for the parts of a repairer's estimate, and the button that orders them.
/// </summary>
public partial class PartsOrderComponent : ComponentBase
{
    [Parameter] public GetSupplierPartsPriceResult SupplierPartsPrice { get; set; } = null!;
    [Parameter] public int SupplierId { get; set; }
    [Parameter] public string DossierId { get; set; } = null!;
    [Parameter] public EventCallback<CreatePartsOrderRequestModel> OnCreateOrder { get; set; }

    async Task CreateOrder()
    {
        // Each priced part is copied one to one and keeps its DamageEstimateDetailId, which ties
        // the order line to the estimate line. A missing supplier name or description is sent as
        // the empty string.
        await OnCreateOrder.InvokeAsync(new CreatePartsOrderRequestModel
        {
            RepairerDossierId = DossierId,
            SupplierId = SupplierId,
            SupplierName = SupplierPartsPrice.SupplierInfo ?? "",
            Parts = SupplierPartsPrice.Parts.Select(e => new CreatePartsOrderRequestModel.Part
            {
                PartNumber = e.PartNumber,
                Description = e.Description ?? "",
                Quantity = e.Quantity,
                Price = e.Price,
                Discount = e.Discount,
                DamageEstimateDetailId = e.DamageEstimateDetailId
            }).ToList()
        });
    }
}
