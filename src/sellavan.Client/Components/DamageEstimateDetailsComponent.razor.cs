/*
 * Blazor component that takes an optional sequence of estimate details, adding nothing to the base
 * parameter handling.
 */
using static sellavan.Shared.Models.DossierDetail.DamageEstimate;
using Microsoft.AspNetCore.Components;

namespace sellavan.Client.Components;

public partial class DamageEstimateDetailsComponent : ComponentBase
{
    /// <summary>
    /// Stays null when the parent supplies no value.
    /// </summary>
    [Parameter] public IEnumerable<EstimateDetail>? Details { get; set; }

    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();
    }
}
