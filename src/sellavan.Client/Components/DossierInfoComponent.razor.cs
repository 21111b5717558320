/*
 * Renders one tab panel holding a responsive grid of four cells: a free-text number field, an
 * autocomplete over a fixed list of six strings, a date picker, and a disabled field with constant
 * text. Each editable input writes its new value back into a member of this component through a
 * ValueChanged or DateChanged callback, so the entered state lives here between renders.
 * RenderItem gives every cell the same breakpoint layout. SearchDossierTypes feeds the
 * autocomplete by filtering the in-memory array.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace sellavan.Client.Components
{
    public class DossierInfoComponent : ComponentBase
    {
        public string Npratica { get; set; }

        private bool resetValueOnEmptyText;
        /// <summary>
        /// Selected autocomplete value. It starts null, so the field is empty until a choice raises
        /// ValueChanged.
        /// </summary>
        private string dossierType { get; set; }
        private bool coerceText;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTabPanel>(0);
            builder.AddAttribute(1, "Text", "Pratica");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(panel =>
            {
                panel.OpenComponent<MudGrid>(3);
                panel.AddAttribute(4, "ChildContent", (RenderFragment)(grid =>
                {
                    // Call sites are spaced 12 apart. Each RenderItem block uses six sequence
                    // numbers (here 5 to 10), and its field uses the numbers that follow (11 to
                    // 15). Keeping these as constants lets the renderer match frames when it diffs
                    // one render against the next.
                    RenderItem(grid, 5, field =>
                    {
                        field.OpenComponent<MudTextField<string>>(11);
                        field.AddAttribute(12, "Label", "Numero pratica");
                        field.AddAttribute(13, "Placeholder", "98765");
                        field.AddAttribute(14, "Value", Npratica);
                        // Creating the callback with this as receiver makes Blazor re-render this
                        // component after the assignment, so the field shows the stored value on
                        // the next pass.
                        field.AddAttribute(15, "ValueChanged", EventCallback.Factory.Create<string>(this, v => Npratica = v));
                        field.CloseComponent();
                    });

                    RenderItem(grid, 17, field =>
                    {
                        field.OpenComponent<MudAutocomplete<string>>(23);
                        field.AddAttribute(24, "Label", "Tipo pratica");
                        // The autocomplete calls SearchDossierTypes with the typed text and shows
                        // whatever sequence it returns as suggestions.
                        field.AddAttribute(25, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<string>>>(SearchDossierTypes));
                        field.AddAttribute(26, "ResetValueOnEmptyText", resetValueOnEmptyText);
                        field.AddAttribute(27, "CoerceText", coerceText);
                        field.AddAttribute(28, "Value", dossierType);
                        field.AddAttribute(29, "ValueChanged", EventCallback.Factory.Create<string>(this, v => dossierType = v));
                        field.CloseComponent();
                    });

                    RenderItem(grid, 31, field =>
                    {
                        field.OpenComponent<MudDatePicker>(37);
                        field.AddAttribute(38, "Label", "Date Format");
                        field.AddAttribute(39, "DateFormat", "dd/MM/yyyy");
                        field.AddAttribute(40, "Date", date);
                        // DateChanged delivers a nullable value, so clearing the picker stores
                        // null in date.
                        field.AddAttribute(41, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, v => date = v));
                        field.CloseComponent();
                    });

                    RenderItem(grid, 43, field =>
                    {
                        field.OpenComponent<MudField>(49);
                        field.AddAttribute(50, "Label", "Canalizzazione");
                        field.AddAttribute(51, "Disabled", true);
                        // The content is a fixed string and the field is disabled, so this cell
                        // never changes with user input.
                        field.AddAttribute(52, "ChildContent", (RenderFragment)(text => text.AddContent(53, "NOLOAUTO")));
                        field.CloseComponent();
                    });
                }));
                panel.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Emits one MudItem that uses sequence through sequence+5. For example, sequence 17 puts
        /// the item at 17, xs at 18, sm at 19, md at 20, lg at 21 and content at 22. On MudBlazor's
        /// 12-column grid the cell spans the full row on extra-small screens, half on small, a
        /// third on medium and a quarter on large.
        /// </summary>
        private static void RenderItem(RenderTreeBuilder builder, int sequence, RenderFragment content)
        {
            builder.OpenComponent<MudItem>(sequence);
            builder.AddAttribute(sequence + 1, "xs", 12);
            builder.AddAttribute(sequence + 2, "sm", 6);
            builder.AddAttribute(sequence + 3, "md", 4);
            builder.AddAttribute(sequence + 4, "lg", 3);
            builder.AddAttribute(sequence + 5, "ChildContent", content);
            builder.CloseComponent();
        }
 
        private async Task<IEnumerable<string>> SearchDossierTypes(string value, CancellationToken cancellationToken)
        {
            await Task.Delay(5);
            // Null or empty text returns the whole six-entry array. Other text keeps entries
            // containing it, ignoring case, so typing "ca" keeps Carrozzeria and Meccanica.
            if (string.IsNullOrEmpty(value))
                return _tipopratica;
            return _tipopratica.Where(x => x.Contains(value, StringComparison.InvariantCultureIgnoreCase));
        }
                    /// <summary>
                    /// Starts at today's date; the picker shows it as two-digit day, two-digit
                    /// month and four-digit year.
                    /// </summary>
                    private DateTime? date = DateTime.Today;
            private string[] _tipopratica = new string[]
    {
        "Carrozzeria",
        "Meccanica",
        "Cristalli",
        "Trasporto",
        "Gomme",
        "Garanzia",
    };
    }
}
