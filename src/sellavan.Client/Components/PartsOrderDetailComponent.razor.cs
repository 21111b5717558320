/*
 * Shows one parts order: each time parameters are set it fetches the order detail by OrderId, then
 * OpenReport and CloseReport toggle an overlay showing the supplier PDF, and GotoParentDossier
 * routes to the owning dossier.
 */
using sellavan.Client.Services;
using sellavan.Shared.Helpers;
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Components;

namespace sellavan.Client.Components;

public partial class PartsOrderDetailComponent : ComponentBase
{
    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;
    [Inject]
    private IPartsOrderService PartsOrderService { get; set; } = null!;

    [Parameter]
    public int OrderId { get; set; }
    [Parameter]
    public string? ReportContent { get; set; }
    [Parameter]
    public bool ReportDisabled { get; set; }
    [Parameter]
    public bool ReportOverlay { get; set; }

    private PartsOrderDetail _partsOrderDetail;

    protected override async Task OnParametersSetAsync()
    {
        _partsOrderDetail = await PartsOrderService.GetOrderDetail(OrderId);

        // The report stays disabled when the order has no supplier PDF.
        ReportDisabled = _partsOrderDetail.SupplierOrderBase64_pdf is null;
    }

    public void OpenReport()
    {
        // Wraps the base64 PDF in a data URI the browser can render inline; relies on the detail
        // loaded in OnParametersSetAsync.
        ReportContent = $"data:application/pdf;base64,{_partsOrderDetail.SupplierOrderBase64_pdf}";
        ReportOverlay = true;
    }

    public void CloseReport()
    {
        ReportOverlay = false;
    }

    public void GotoParentDossier()
    {
        NavigationManager.NavigateTo($"dossierdetail/{_partsOrderDetail.ParentDossierId}");
    }
}
