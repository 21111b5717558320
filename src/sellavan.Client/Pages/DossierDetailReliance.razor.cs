/*
 * Renders one dossier's reliance page as a breadcrumb trail, an "Affidamento" heading and the
 * work-order assignment component, building the render tree by hand rather than from markup. The
 * route's DossierId feeds both the breadcrumb link back to the dossier detail and the assignment
 * component's parameter.
 */
using sellavan.Client.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace sellavan.Client.Pages;

[Authorize]
[Route("/dossiers/{DossierId}/reliance")]
public class DossierDetailReliance : ComponentBase
{
    #region Parameters
    /// <summary>
    /// Bound from the {DossierId} route segment and passed on as given, without any parsing or
    /// checks.
    /// </summary>
    [Parameter]
    public string DossierId { get; set; }
    #endregion


    /// <summary>
    /// The crumbs link to the root, but for the dossier's detail, and the last one, the current
    /// step, is disabled so it shows as plain text.
    /// </summary>
    List<BreadcrumbItem> _items => new List<BreadcrumbItem>() {
        new BreadcrumbItem("Home", href: "/", icon: null),
        new BreadcrumbItem("Ricerca", href: "/", icon: null),
        new BreadcrumbItem("Dettaglio pratica", href: $"/dossierdetail/{DossierId}", icon: null),
        new BreadcrumbItem("Affidamento", href: "/", disabled: true)
    };

    /// <summary>
    /// Sequence numbers are fixed literals so the renderer can match frames between renders; keep
    /// them constant and rising in source order.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBreadcrumbs>(0);
        builder.AddAttribute(1, "Class", "px-0");
        // _items is rebuilt on every read, so each render picks up the current DossierId.
        builder.AddAttribute(2, "Items", _items);
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\r\n\r\n");

        builder.OpenComponent<MudText>(4);
        builder.AddAttribute(5, "Typo", Typo.h4);
        builder.AddAttribute(6, "Class", "mb-8");
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
        {
            content.AddContent(8, "Affidamento");
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(9, "\r\n\r\n");

        builder.OpenComponent<WorkOrderAssignmentComponent>(10);
        // A change of DossierId re-renders this page and hands the new value to the child.
        builder.AddAttribute(11, "DossierId", DossierId);
        builder.CloseComponent();
    }
}
