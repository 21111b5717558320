/*
 * Lays out a grid of cards with one DossiersCounter per entry in Counters. While Counters is null
 * it shows ten fixed-height skeleton placeholders instead. That null check is the only loading
 * signal, so an empty but non-null collection renders an empty grid with no placeholders.
 */
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace sellavan.Client.Components
{
    public class DossiersCounters:ComponentBase
    {
        [Parameter]
        public IEnumerable<IDossierCounter> Counters { get; set; } = null!;

        /// <summary>
        /// Number of skeleton cells shown while Counters is null.
        /// </summary>
        private const int PlaceholderCount = 10;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
            {
                if (Counters != null)
                {
                    // Every iteration reuses sequence numbers 2 to 9 and sets no key, so on
                    // re-render the cards are matched to entries by position.
                    foreach (var counter in Counters)
                    {
                        grid.OpenComponent<MudItem>(2);
                        // Cards go one per row on extra-small screens, two on small, and three
                        // from large upward.
                        grid.AddAttribute(3, "xs", 12);
                        grid.AddAttribute(4, "sm", 6);
                        grid.AddAttribute(5, "lg", 4);
                        grid.AddAttribute(6, "Class", "pa-1");
                        grid.AddAttribute(7, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<DossiersCounter>(8);
                            // Each element goes to DossiersCounter, which reads it on every
                            // render, so the entries themselves should not be null.
                            item.AddAttribute(9, "CounterInfo", counter);
                            item.CloseComponent();
                        }));
                        grid.CloseComponent();
                    }
                }
                else
                {
                    for (var i = 0; i < PlaceholderCount; i++)
                    {
                        grid.OpenComponent<MudItem>(10);
                        grid.AddAttribute(11, "xs", 12);
                        grid.AddAttribute(12, "sm", 6);
                        grid.AddAttribute(13, "lg", 4);
                        grid.AddAttribute(14, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<MudSkeleton>(15);
                            // A fixed 80px height keeps the placeholder grid from collapsing
                            // before the real cards arrive.
                            item.AddAttribute(16, "Height", "80px");
                            item.CloseComponent();
                        }));
                        grid.CloseComponent();
                    }
                }
            }));
            builder.CloseComponent();
        }

    }
}
