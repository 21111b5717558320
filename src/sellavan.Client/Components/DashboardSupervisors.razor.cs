/*
 * Shows one checkbox per supervisor name, plus a switch that checks or clears all of them, and
 * keeps the list of selected names for a parent. Each DashboardSupervisor child reports its
 * toggles to SupervisorSelected or SupervisorUnselected. These update _selectedSupervisors and
 * send it to OnSupervisorsSelectedChanged. The switch sets Checked on every captured child, so
 * those same handlers do the work before one final notification. Nothing renders, and nothing is
 * seeded, until Supervisors is non-null.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace sellavan.Client.Components;
public class DashboardSupervisors : ComponentBase
{
    /// <summary>
    /// Write-only: every reference capture appends the child to ComponentRefs, the list that
    /// select-all and unselect-all walk.
    /// </summary>
    private DashboardSupervisor ComponentRef { set { ComponentRefs.Add(value); } }

    [Parameter]
    public IEnumerable<string> Supervisors { get; set; }

    [Parameter]
    public EventCallback<IEnumerable<string>> OnSupervisorsSelectedChanged { get; set; }

    /// <summary>
    /// Holds the selected supervisor names, which SupervisorSelected keeps free of repeats. It
    /// stays null until the first non-null Supervisors.
    /// </summary>
    public List<string> _selectedSupervisors;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Supervisors != null)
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
                    item.AddAttribute(8, "ChildContent", (RenderFragment)(text => text.AddContent(9, "Supervisori")));
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(10);
                grid.AddAttribute(11, "xs", 12);
                grid.AddAttribute(12, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenElement(13, "div");
                    item.AddAttribute(14, "class", "d-flex gap-4 flex-wrap");
                    foreach (string i in Supervisors)
                    {
                        item.OpenComponent<DashboardSupervisor>(15);
                        item.AddAttribute(16, "Supervisor", i);
                        item.AddAttribute(17, "OnSupervisorSelected", EventCallback.Factory.Create<string>(this, SupervisorSelected));
                        item.AddAttribute(18, "OnSupervisorUnselected", EventCallback.Factory.Create<string>(this, SupervisorUnselected));
                        // Feeds ComponentRef, so the switch can later set each child's Checked.
                        item.AddComponentReferenceCapture(19, value => ComponentRef = (DashboardSupervisor)value);
                        item.CloseComponent();
                    }

                    item.OpenElement(20, "div");
                    item.OpenComponent<MudSwitch<bool>>(21);
                    // SelectUnselect sets both the switch position and its label, and the label
                    // names the action the next toggle takes.
                    item.AddAttribute(22, "Value", SelectUnselect);
                    item.AddAttribute(23, "Color", Color.Primary);
                    item.AddAttribute(24, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool e) => OnSelectUnselectAll(e)));
                    item.AddAttribute(25, "Label", SelectUnselect ? "Deseleziona tutti" : "Seleziona tutti");
                    item.CloseComponent();
                    item.CloseElement();
                    item.CloseElement();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    protected override async Task OnParametersSetAsync()
    {
        await Task.Delay(0);
        if (_selectedSupervisors == null && Supervisors != null)
        {
            // Copies the names into a new list, so removing from the selection never alters the
            // Supervisors parameter. This runs only once, on the first set where Supervisors is
            // non-null.
            _selectedSupervisors = Supervisors.ToList();
        }
    }

    private async Task SupervisorSelected(string supervisor)
    {
        // The Contains check stops select-all from adding a name a second time when that child was
        // already checked.
        if (!_selectedSupervisors.Contains(supervisor))
            _selectedSupervisors.Add(supervisor);
        // The parent receives this same list instance, so later changes show up in it too.
        await OnSupervisorsSelectedChanged.InvokeAsync(_selectedSupervisors);
    }

    private async Task SupervisorUnselected(string supervisor)
    {
        // Removing a name that is not present does nothing, so unselecting twice is harmless.
        _selectedSupervisors.Remove(supervisor);
        await OnSupervisorsSelectedChanged.InvokeAsync(_selectedSupervisors);
    }

    private List<DashboardSupervisor> ComponentRefs = new List<DashboardSupervisor>();

    public bool SelectUnselect = true;
    private async void OnSelectUnselectAll(bool toggled)
    {
        // Saved first, so the next render shows the switch and its label in their new state.
        SelectUnselect = toggled;
        if (toggled)
            SelectAll();
        if (!toggled)
            UnselectAll();
    }

    private async Task SelectAll()
    {
        // Each assignment runs the child's setter, which fires SupervisorSelected for that name.
        // The parent thus hears once per entry in ComponentRefs and once more below.
        foreach (DashboardSupervisor component in ComponentRefs)
            component.Checked = true;
        await OnSupervisorsSelectedChanged.InvokeAsync(_selectedSupervisors);
    }

    private async Task UnselectAll()
    {
        // Each child's setter now fires SupervisorUnselected, which removes that child's name
        // before the final notification.
        foreach (DashboardSupervisor component in ComponentRefs)
            component.Checked = false;
        await OnSupervisorsSelectedChanged.InvokeAsync(_selectedSupervisors);
    }
}
