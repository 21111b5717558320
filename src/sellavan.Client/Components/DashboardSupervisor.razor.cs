using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Microsoft.AspNetCore.Components.Authorization;

namespace sellavan.Client.Components;
/// <summary>
/// Checkbox for a single supervisor name. It starts checked because the parent seeds every
/// supervisor as selected.
/// </summary>
public class DashboardSupervisor : ComponentBase
{
    [Parameter]
    public EventCallback<string> OnSupervisorSelected { get; set; }

    [Parameter]
    public EventCallback<string> OnSupervisorUnselected { get; set; }

    [Parameter]
    public string Supervisor { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCheckBox<bool>>(0);
        builder.AddAttribute(1, "Dense", true);
        builder.AddAttribute(2, "Color", Color.Primary);
        builder.AddAttribute(3, "Value", Checked);
        builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => Checked = value));
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content => content.AddContent(6, Supervisor)));
        builder.CloseComponent();
    }

    public bool Checked
    {
        get
        {
            return _Checked;
        }
        set
        {
            // Every set fires the matching callback without awaiting it, including sets from
            // select-all and sets that leave the value unchanged. The box renders again, so it
            // shows a value that select-all set.
            _Checked = value;
            StateHasChanged();
            if (_Checked)
                OnSupervisorSelected.InvokeAsync(Supervisor);
            else
                OnSupervisorUnselected.InvokeAsync(Supervisor);
        }
    }
    private bool _Checked = true;
}
