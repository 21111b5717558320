/*
 * Lists dossier counters and tracks which counter statuses are selected for a parent. While
 * Counters is null it shows six loading placeholders, and when it is empty it shows an info alert.
 * Otherwise it renders one DashboardDossiersCounter per item, wired to CounterSelected and
 * CounterUnselected. Those handlers add or remove the counter's Status in _selectedCounters and
 * hand the list to OnCountersSelectedChanged. The list is seeded once, in OnParametersSetAsync,
 * from the first non-null Counters.
 */
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace sellavan.Client.Components;
public class DashboardDossiersCounters : ComponentBase
{
    [Parameter]
    public IEnumerable<IDossierCounter> Counters { get; set; }

    [Parameter]
    public EventCallback<IEnumerable<int>> OnCountersSelectedChanged { get; set; }

    /// <summary>
    /// Holds the Status values of the selected counters; a status can appear more than once. It
    /// stays null until Counters first arrives.
    /// </summary>
    public List<int> _selectedCounters;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddAttribute(1, "Spacing", 2);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<MudItem>(3);
            grid.AddAttribute(4, "xs", 12);
            grid.AddAttribute(5, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudText>(6);
                item.AddAttribute(7, "Typo", Typo.h6);
                item.AddAttribute(8, "ChildContent", (RenderFragment)(text => text.AddContent(9, "Pratiche")));
                item.CloseComponent();
            }));
            grid.CloseComponent();

            grid.OpenComponent<MudItem>(10);
            grid.AddAttribute(11, "xs", 12);
            grid.AddAttribute(12, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenElement(13, "div");
                item.AddAttribute(14, "class", "d-flex gap-2 flex-wrap");
                if (Counters != null)
                {
                    // Count() enumerates Counters each time it is called, here and in the empty
                    // check below. The two checks exclude each other, so exactly one of the list
                    // or the alert renders.
                    if (Counters.Count() > 0)
                    {
                        foreach (var i in Counters)
                        {
                            item.OpenComponent<DashboardDossiersCounter>(15);
                            item.AddAttribute(16, "CounterInfo", i);
                            item.AddAttribute(17, "OnCounterSelected", EventCallback.Factory.Create<IDossierCounter>(this, CounterSelected));
                            item.AddAttribute(18, "OnCounterUnselected", EventCallback.Factory.Create<IDossierCounter>(this, CounterUnselected));
                            item.CloseComponent();
                        }
                    }
                    if (Counters.Count() == 0)
                    {
                        item.OpenComponent<MudAlert>(19);
                        item.AddAttribute(20, "Severity", Severity.Normal);
                        item.AddAttribute(21, "Icon", Icons.Material.Outlined.Info);
                        item.AddAttribute(22, "Style", "width: 100%;");
                        item.AddAttribute(23, "ChildContent", (RenderFragment)(text => text.AddContent(24, "Nessuna pratica valida trovata")));
                        item.CloseComponent();
                    }
                }
                else
                {
                    // A fixed number of placeholders, shown only until Counters is set.
                    for (int n = 0; n < 6; n++)
                    {
                        item.OpenComponent<MudSkeleton>(25);
                        item.AddAttribute(26, "Height", "20px");
                        item.CloseComponent();
                    }
                }
                item.CloseElement();
            }));
            grid.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnParametersSetAsync()
    {
        await Task.Delay(0);
        if (_selectedCounters == null && Counters != null)
        {
            // Only counters with Status above zero start selected. For example, statuses 0, 2 and
            // 5 seed the list with 2 and 5. While Counters is null the seeding waits for it.
            _selectedCounters = Counters.Where(x => x.Status > 0).Select(y => y.Status).ToList();
        }
    }

    private async Task CounterSelected(IDossierCounter counter)
    {
        // The status is appended without checking whether it is already in the list.
        _selectedCounters.Add(counter.Status);
        // The parent gets this same list instance, so later selections change what it already
        // holds.
        await OnCountersSelectedChanged.InvokeAsync(_selectedCounters);
    }

    private async Task CounterUnselected(IDossierCounter counter)
    {
        // List.Remove drops only the first matching status and does nothing if the status is
        // absent. For example, removing 2 from [2, 5, 2] leaves [5, 2].
        _selectedCounters.Remove(counter.Status);
        await OnCountersSelectedChanged.InvokeAsync(_selectedCounters);
    }
}
