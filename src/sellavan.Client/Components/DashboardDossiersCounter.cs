/*
 * Renders one clickable MudBlazor chip for a status counter and reports its toggled state to the
 * parent. The chip text is built from CounterInfo as "label (count)", and its background comes
 * from CounterInfo.Color. A click flips Checked, whose setter raises OnCounterSelected or
 * OnCounterUnselected with the same CounterInfo. A chip starts checked without raising either
 * callback, so the first click unselects it.
 */
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Components;

namespace sellavan.Client.Components
{
    /// <summary>
    /// Chip showing one status label with its file count, coloured by the status colour; a click
    /// selects or unselects it.
    /// </summary>
    public class DashboardDossiersCounter : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<MudBlazor.MudChip<string>>(0);
            __builder.AddAttribute(1, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(_style));
            __builder.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(3, CounterInfo.StatusLabel);
                __builder2.AddContent(4, " (");
                __builder2.AddContent(5, CounterInfo.DossierCount);
                __builder2.AddContent(6, ")");
            }));
            // The icon mirrors the current state: a filled check when selected, an outlined circle
            // otherwise.
            __builder.AddAttribute(7, "Icon", Checked ? MudBlazor.Icons.Material.Filled.CheckCircle : MudBlazor.Icons.Material.Outlined.Circle);
            __builder.AddAttribute(8, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => Checked = !Checked));
            __builder.CloseComponent();
        }
        
        /// <summary>
        /// For Color "#ff0000" this yields "background-color:#ff0000".
        /// </summary>
        public string _style { get => "background-color:" + CounterInfo.Color; }
        [Parameter]
        public EventCallback<IDossierCounter> OnCounterSelected { get; set; }
        [Parameter]
        public EventCallback<IDossierCounter> OnCounterUnselected { get; set; }
        /// <summary>
        /// Must be supplied, because rendering reads it without a null check.
        /// </summary>
        [Parameter]
        public IDossierCounter CounterInfo { get; set; } = null!;

        /// <summary>
        /// Every assignment raises a callback, even one that sets the current value again.
        /// </summary>
        private bool Checked
        {
            get
            {
                return _Checked;
            }
            set
            {
                _Checked = value;
                if (_Checked)
                {
                    OnCounterSelected.InvokeAsync(CounterInfo);
                }
                else
                {
                    OnCounterUnselected.InvokeAsync(CounterInfo);
                }
            }
        }

        private bool _Checked = true;
    }
}
