/*
 * Provides an autocomplete for choosing a repairer from a list that the view model loads once and
 * that is then filtered locally by name. On initialization the list is fetched only if the
 * authentication provider returns a token. Choosing an entry assigns SelectedRepairer, whose
 * setter raises RepairerSelected for non-null values. The clear button resets the selection and
 * raises ClearButtonClicked instead.
 */
using sellavan.Client.AuthenticationStateProviders;
using sellavan.Client.ViewModels;
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace sellavan.Client.Components
{
    public class SelectRepairerComponent : ComponentBase
    {
        private Repairer _SelectedRepairer;
        [Inject]
        private ISelectRepairerComponentViewModel SelectRepairerComponentViewModel { get; set; }
        [Inject]
        private TokenAuthenticationStateProvider TokenAuthenticationStateProvider { get; set; }
        [Parameter]
        public EventCallback<Repairer> RepairerSelected { get; set; }
        [Parameter]
        public EventCallback ClearButtonClicked { get; set; }
        private Repairer SelectedRepairer
        {
            get { return _SelectedRepairer; }
            // Assigning null only updates the field and raises no event; clearing is reported
            // separately by OnClearButtonClick.
            set
            {
                _SelectedRepairer = value;

                if (_SelectedRepairer is not null)
                {
                    RepairerSelected.InvokeAsync(_SelectedRepairer);
                }
            }
        }


        /// <summary>
        /// Returns the whole list for null or empty text. Otherwise it returns repairers whose Name
        /// contains the text, ignoring case, so "ross" matches "Carrozzeria Rossi". The
        /// one-millisecond delay makes the method yield once before filtering.
        /// </summary>
        private async Task<IEnumerable<Repairer>> SearchRepairers(string value, CancellationToken cancellationToken)
        {
            await Task.Delay(1);
            // if text is null or empty, show complete list
            if (string.IsNullOrEmpty(value))
                return SelectRepairerComponentViewModel.Repairers;
            return SelectRepairerComponentViewModel.Repairers.Where(x => x.Name.Contains(value, StringComparison.InvariantCultureIgnoreCase));
        }

        protected override async Task OnInitializedAsync()
        {
            // Without a token no fetch is made, and the autocomplete searches whatever Repairers
            // the view model already holds.
            if (await TokenAuthenticationStateProvider.GetTokenAsync() != null)
            {
                await SelectRepairerComponentViewModel.RetrieveRepairersAsync();
            }
        }

        private async Task OnClearButtonClick(MouseEventArgs e)
        {
            // Writes the backing field directly, so the setter's RepairerSelected notification is
            // bypassed.
            _SelectedRepairer = null;

            await ClearButtonClicked.InvokeAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(2);
                grid.AddAttribute(3, "xs", 12);
                grid.AddAttribute(4, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudAutocomplete<Repairer>>(5);
                    item.AddAttribute(6, "Label", "Riparatore");
                    item.AddAttribute(7, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<Repairer>>>(SearchRepairers));
                    item.AddAttribute(8, "Placeholder", "Carrozzeria Rossi");
                    // Displays the name and address joined by a space; a null item displays as
                    // null.
                    item.AddAttribute(9, "ToStringFunc", new Func<Repairer, string>(e => e != null ? e.Name + " " + e.Address : null));
                    item.AddAttribute(10, "Variant", Variant.Outlined);
                    item.AddAttribute(11, "Clearable", true);
                    item.AddAttribute(12, "OnClearButtonClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClearButtonClick));
                    item.AddAttribute(13, "Value", SelectedRepairer);
                    // Goes through the property rather than the field, so the setter can notify
                    // the parent of the new choice.
                    item.AddAttribute(14, "ValueChanged", EventCallback.Factory.Create<Repairer>(this, value => { SelectedRepairer = value; }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
