using sellavan.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace sellavan.Client.Components;
/// <summary>
/// Checkbox for a single case type. It starts checked to match the parent, which seeds every type
/// as selected.
/// </summary>
public class DashboardDossierType : ComponentBase
{
    [Parameter]
    public EventCallback<int> OnDossierTypeSelected { get; set; }

    [Parameter]
    public EventCallback<int> OnDossierTypeUnselected { get; set; }

    [Parameter]
    public int DossierType { get; set; }

    [Parameter]
    public string Description { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCheckBox<bool>>(0);
        builder.AddAttribute(1, "Dense", true);
        builder.AddAttribute(2, "Color", Color.Primary);
        builder.AddAttribute(3, "Value", Checked);
        builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => Checked = value));
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content => content.AddContent(6, Description)));
        builder.CloseComponent();
    }

    public bool Checked
    {
        get
        {
            return _Checked;
        }
        // Every set fires the matching callback without awaiting it. This includes sets from code
        // such as select-all and sets that leave the value unchanged, so the parent hears about
        // each one. The box renders again, so it shows a value that select-all set.
        set
        {
            _Checked = value;
            StateHasChanged();
            if (_Checked)
                OnDossierTypeSelected.InvokeAsync(DossierType);
            else
                OnDossierTypeUnselected.InvokeAsync(DossierType);
        }
    }
    private bool _Checked = true;
}
