/*
 * Shows a fixed set of six dossier types as checkboxes, plus a switch that selects or clears all
 * of them, and keeps the set of selected types for a parent. Each DashboardDossierType child
 * reports its own toggles through DossierTypeSelected or DossierTypeUnselected. These update
 * _selectedDossierTypes and pass its keys to OnDossierTypesSelectedChanged. The switch walks the
 * captured child references and sets each child's Checked, so the children's callbacks do the
 * selection work before one more notification is sent. The selection starts full, in line with the
 * children, which start checked.
 */
using sellavan.Client.AuthenticationStateProviders;
using sellavan.Client.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace sellavan.Client.Components;
public class DashboardDossierTypes : ComponentBase
{
    [Inject]
    private TokenAuthenticationStateProvider TokenProvider { get; set; }

    [Inject]
    private IDossierDetailViewModel DossierDetailViewModel { get; set; }

    /// <summary>
    /// Write-only: each reference capture during rendering appends the child to ComponentRefs, the
    /// list that select-all and unselect-all walk.
    /// </summary>
    private DashboardDossierType ComponentRef { set { ComponentRefs.Add(value); } }

    [Parameter]
    public EventCallback<IEnumerable<int>> OnDossierTypesSelectedChanged { get; set; }

    /// <summary>
    /// Builds a new dictionary on every access, so no caller shares or alters one instance. The key
    /// is the type code sent to the parent and the value is the checkbox label.
    /// </summary>
    public IDictionary<int, string> DossierTypes => new Dictionary<int, string>
    {
        {1, "Carrozzeria"},
        {2, "Meccanica"},
        {7, "Cristalli"},
        {8, "Trasporto"},
        {3, "Gomme"},
        {10, "Garanzia" }
    };

    /// <summary>
    /// Maps type code to label for every selected type; it stays null until OnInitializedAsync
    /// seeds it.
    /// </summary>
    public IDictionary<int, string> _selectedDossierTypes;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (DossierTypes != null)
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
                    item.AddAttribute(8, "ChildContent", (RenderFragment)(text => text.AddContent(9, "Tipi pratica")));
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(10);
                grid.AddAttribute(11, "xs", 12);
                grid.AddAttribute(12, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenElement(13, "div");
                    item.AddAttribute(14, "class", "d-flex gap-4 flex-wrap");
                    foreach (KeyValuePair<int, string> i in DossierTypes)
                    {
                        item.OpenComponent<DashboardDossierType>(15);
                        item.AddAttribute(16, "DossierType", i.Key);
                        item.AddAttribute(17, "Description", i.Value);
                        // Both callbacks are bound to this component, so after each child toggle
                        // the framework renders this component again as well.
                        item.AddAttribute(18, "OnDossierTypeSelected", EventCallback.Factory.Create<int>(this, DossierTypeSelected));
                        item.AddAttribute(19, "OnDossierTypeUnselected", EventCallback.Factory.Create<int>(this, DossierTypeUnselected));
                        item.AddComponentReferenceCapture(20, value => ComponentRef = (DashboardDossierType)value);
                        item.CloseComponent();
                    }

                    item.OpenElement(21, "div");
                    item.OpenComponent<MudSwitch<bool>>(22);
                    // SelectUnselect drives both the switch position and its label, and the label
                    // names the action the next toggle performs.
                    item.AddAttribute(23, "Value", SelectUnselect);
                    item.AddAttribute(24, "Color", Color.Primary);
                    item.AddAttribute(25, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool e) => OnSelectUnselectAll(e)));
                    item.AddAttribute(26, "Label", SelectUnselect ? "Deseleziona tutti" : "Seleziona tutti");
                    item.CloseComponent();
                    item.CloseElement();
                    item.CloseElement();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    protected override async Task OnInitializedAsync()
    {
        await Task.Delay(0);
        if (_selectedDossierTypes == null)
        {
            // DossierTypes returns a fresh dictionary, so the selection is its own copy and holds
            // all six types, matching the children starting checked.
            _selectedDossierTypes = DossierTypes;
        }
    }

    private async Task DossierTypeSelected(int dossierType)
    {
        // The indexer leaves a type that is already selected as it is, as select-all needs.
        _selectedDossierTypes[dossierType] = DossierTypes[dossierType];
        // Keys is a live view of the dictionary, so the collection the parent received keeps
        // reflecting later selections.
        await OnDossierTypesSelectedChanged.InvokeAsync(_selectedDossierTypes.Keys);
    }

    private async Task DossierTypeUnselected(int dossierType)
    {
        // Removing a type that is not selected does nothing, so unselecting it again is harmless.
        _selectedDossierTypes.Remove(dossierType);
        await OnDossierTypesSelectedChanged.InvokeAsync(_selectedDossierTypes.Keys);
    }

    private List<DashboardDossierType> ComponentRefs = new List<DashboardDossierType>();

    public bool SelectUnselect = true;
    private async void OnSelectUnselectAll(bool toggled)
    {
        // Stored before the children change, so the next render shows the switch and its label in
        // the new state.
        SelectUnselect = toggled;
        if (toggled)
            SelectAll();
        if (!toggled)
            UnselectAll();
    }

    private async Task SelectAll()
    {
        // Each assignment fires the child's selected callback, which runs DossierTypeSelected. The
        // parent is thus notified once per entry in ComponentRefs and once more below.
        foreach (DashboardDossierType component in ComponentRefs)
            component.Checked = true;
        await OnDossierTypesSelectedChanged.InvokeAsync(_selectedDossierTypes.Keys);
    }

    private async Task UnselectAll()
    {
        foreach (DashboardDossierType component in ComponentRefs)
            component.Checked = false;
        await OnDossierTypesSelectedChanged.InvokeAsync(_selectedDossierTypes.Keys);
    }
}
