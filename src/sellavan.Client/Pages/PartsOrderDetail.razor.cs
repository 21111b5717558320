/*
 * Holds the order id passed in as a component parameter and a fixed three-level breadcrumb trail
 * for a parts order detail page.
 */
using System.Text.Json;
using sellavan.Client.Components;
using sellavan.Shared;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace sellavan.Client.Pages;

public partial class PartsOrderDetail
{
    [Parameter] public int OrderId { get; set; }

    /// <summary>
    /// The last item has no link and is disabled, so the current page shows as plain text.
    /// </summary>
    private readonly List<BreadcrumbItem> breadcrumbs = new()
    {
        new BreadcrumbItem("Home", "#"),
        new BreadcrumbItem("Ordini Ricambi", "/order/partsorders"),
        new BreadcrumbItem("Dettaglio", null, true)
    };
}
