/*
 * Renders a parent's historical damage estimates as a MudBlazor table in which each row can expand
 * into a nested table of that estimate's detail lines. OnParametersSetAsync copies each estimate
 * into a private wrapper that carries a per-row ShowDetail flag, and BuildRenderTree binds the
 * table to those wrappers. The row button toggles the flag through ShowBtnPress, and
 * BuildDetailRow draws the nested table only for rows whose flag is set. A browser viewport
 * subscription, made on first render and removed in DisposeAsync, sets isSmall, which picks
 * between two column layouts.
 */
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor.Services;
using MudBlazor;
using sellavan.Shared.Helpers;
using Microsoft.AspNetCore.Components.Forms;

namespace sellavan.Client.Components
{
    /// <summary>
    /// Component for display historical estimates
    /// </summary>
    public class HistoricalEstimatesComponentNew : ComponentBase, IAsyncDisposable
    {
        /// <summary>
        /// SVG path markup for the row button icon while the row's ShowDetail flag is true;
        /// BuildRow swaps it for IconCollapsed when the flag is false.
        /// </summary>
        private const string IconExpanded = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M7.41 8.59L12 13.17l4.59-4.58L18 10l-6 6-6-6 1.41-1.41z\"/>";

        private const string IconCollapsed = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M8.59 16.59L13.17 12 8.59 7.41 10 6l6 6-6 6-1.41-1.41z\"/>";

        /// <summary>
        /// Header CSS class for the main table header and the text and quantity columns of the
        /// detail header.
        /// </summary>
        private const string HeaderClass = "col fs-5 px-1";

        /// <summary>
        /// Same classes in another order, used by the detail header for the SR, LA, VE and ME
        /// columns and the unnamed columns between them.
        /// </summary>
        private const string HeaderClassAlt = "fs-5 col px-1";

        /// <summary>
        /// Inline style for the detail table's header cells and its text cells.
        /// </summary>
        private const string DetailStyle = "font-size:80%;";

        /// <summary>
        /// Inline style for numeric detail cells, which are right-aligned.
        /// </summary>
        private const string DetailNumberStyle = "font-size:80%; text-align:right";

        /// <summary>
        /// True when the last reported breakpoint is Sm or smaller; it stays false until the first
        /// breakpoint callback arrives.
        /// </summary>
        bool isSmall = false;

        /// <summary>
        /// One id per component instance, so that DisposeAsync removes exactly the subscription
        /// that OnAfterRenderAsync made.
        /// </summary>
        private readonly Guid _subscriptionId = Guid.NewGuid();

        /// <summary>
        /// List of estimates
        /// </summary>
        [Parameter]
        public required IEnumerable<HistoricalDamageEstimate> HistoricalEstimates { get; set; }

        /// <summary>
        /// Estimates extended with Detail for show
        /// </summary>
        private List<EstimateExt> EstimatesExt { get; set; } = null!;

        /// <summary>
        /// Browser viewport service that reports breakpoint changes to OnBreakpointChanged.
        /// </summary>
        [Inject] private IBrowserViewportService BreakpointListener { get; set; } = null!;

        /// <summary>
        /// Define event for show details
        /// </summary>
        /// <param name="dossierNumber">number of dossier</param>
        private async void ShowBtnPress(int dossierNumber)
        {
            // First throws if no wrapper has the number, but the button is built from a wrapper in
            // EstimatesExt. With duplicate dossier numbers, only the first matching row toggles.
            var e = EstimatesExt.First(n => n.DossierNumber == dossierNumber);
            // The flag lives on the wrapper row; rebuilding the list in OnParametersSetAsync carries
            // it over by dossier number.
            e.ShowDetail = !e.ShowDetail;

            //Refresh Template
            await Task.Delay(0);
        }

        /// <summary>
        /// Integration Breakpoint 
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Subscribing only on the first render keeps one subscription per instance.
            // StateHasChanged then re-renders with whatever isSmall the subscription has set by
            // then.
            if (firstRender)
            {
                // NotifyOnBreakpointOnly limits callbacks to breakpoint crossings, and ReportRate
                // 250 spaces out the resize reports.
                await BreakpointListener.SubscribeAsync(_subscriptionId, args => OnBreakpointChanged(args.Breakpoint), new ResizeOptions
                {
                    ReportRate = 250,
                    NotifyOnBreakpointOnly = true,
                });

                // DisposeAsync removes the subscription made under the same id.

                StateHasChanged();
            }

            // Runs the base hook on every render, after the first-render subscription.
            await base.OnAfterRenderAsync(firstRender);
        }

        /// <summary>
        /// Manage Breakpoint
        /// </summary>
        /// <param name="breakpoint">Type of Screen</param>
        void OnBreakpointChanged(Breakpoint breakpoint)
        {
            // Compares the breakpoint's position in MudBlazor's ordered enum: Xs and Sm give true,
            // Md and larger give false.
            isSmall = breakpoint <= Breakpoint.Sm;
            // The viewport callback may run outside the renderer's context, so the re-render goes
            // through InvokeAsync.
            InvokeAsync(StateHasChanged);
        }


        /// <summary>
        /// Prepare List with extended estimates
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            // The list is rebuilt on every parameter change because MudTable binds to these
            // wrappers, which add the per-row ShowDetail flag that the shared model lacks; an open
            // detail stays open.
            var previous = EstimatesExt;
            // A new list is built rather than cleared, so that previous still holds the old flags
            // while the loop reads them.
            EstimatesExt = new List<EstimateExt>();

            // Order follows HistoricalEstimates, and that order becomes the table's row order.
            foreach (var i in HistoricalEstimates)
            {
                // Each base property is copied by hand, so a property added to
                // HistoricalDamageEstimate is lost here unless it is added to this initializer.
                // For example, if dossier 42 was open before, its new wrapper gets true. A new
                // dossier 7, or any row on the first call when previous is null, gets false.
                EstimatesExt.Add(new EstimateExt
                {
                    DossierNumber = i.DossierNumber,
                    DossierType = i.DossierType,
                    CreationDate = i.CreationDate,
                    EstimateDetails = i.EstimateDetails,
                    Km = i.Km,
                    Note = i.Note,
                    Owner = i.Owner,
                    Repairer = i.Repairer,
                    Supervisor = i.Supervisor,
                    TotalAmount = i.TotalAmount,
                    ShowDetail = previous?.FirstOrDefault(e => e.DossierNumber == i.DossierNumber)?.ShowDetail ?? false,
                    ReasonForRefusal = i.ReasonForRefusal,
                    AuctionStatus = i.AuctionStatus
                });

            }

            // The base call comes after the rebuild, so any render that follows sees the new list.
            await base.OnParametersSetAsync();
        }

        /// <summary>
        /// Removes the viewport subscription when the component is torn down, so the service stops
        /// calling back into a disposed instance.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            await BreakpointListener.UnsubscribeAsync(_subscriptionId);
        }

        /// <summary>
        /// Table of estimates with pager and expandable details
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // MudTable is generic over the wrapper type, so every template receives an EstimateExt
            // with its ShowDetail flag.
            builder.OpenComponent<MudTable<EstimateExt>>(0);
            builder.AddAttribute(1, "Items", EstimatesExt);
            builder.AddAttribute(2, "Dense", false);
            builder.AddAttribute(3, "Hover", true);
            builder.AddAttribute(4, "Bordered", true);
            builder.AddAttribute(5, "Striped", true);
            builder.AddAttribute(6, "FixedHeader", true);
            builder.AddAttribute(7, "Elevation", 2);
            // At Sm and below, MudTable switches to its stacked layout. Each cell then shows its
            // DataLabel, and cells marked HideSmall are dropped.
            builder.AddAttribute(8, "Breakpoint", Breakpoint.Sm);
            builder.AddAttribute(9, "ColGroup", (RenderFragment)BuildColGroup);
            builder.AddAttribute(10, "HeaderContent", (RenderFragment)BuildHeader);
            // The row template closes over each wrapper, so the icon and button in BuildRow read
            // that row's own flag.
            builder.AddAttribute(11, "RowTemplate", (RenderFragment<EstimateExt>)(context => row => BuildRow(row, context)));
            builder.AddAttribute(12, "PagerContent", (RenderFragment)(pager =>
            {
                pager.OpenComponent<MudTablePager>(0);
                // Page sizes offered in the pager dropdown.
                pager.AddAttribute(1, "PageSizeOptions", new int[] { 5, 10, 20, 50 });
                pager.CloseComponent();
            }));
            // MudTable calls this for every row. BuildDetailRow emits nothing for closed rows, so
            // only open rows add a second table row.
            builder.AddAttribute(13, "ChildRowContent", (RenderFragment<EstimateExt>)(context => row => BuildDetailRow(row, context)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Column widths depending on screen size
        /// </summary>
        private void BuildColGroup(RenderTreeBuilder builder)
        {
            // Distinct sequence numbers in the two branches let the renderer tell the two markup
            // blocks apart when isSmall changes.
            if (isSmall)
            {
                // Ten plain columns with no fixed widths.
                builder.AddMarkupContent(0, string.Concat(Enumerable.Repeat("<col span=\"1\">", 10)));
                return;
            }

            // Ten columns in all: nine col elements, the last spanning two. The dossier number,
            // date, Km and type columns have fixed widths of 70, 100, 60 and 70 pixels.
            builder.AddMarkupContent(1,
                "<col span=\"1\">" +
                "<col span=\"1\" style=\"width:70px;\">" +
                "<col span=\"1\" style=\"width:100px;\">" +
                "<col span=\"1\" style=\"width:60px;\">" +
                "<col span=\"1\">" +
                "<col span=\"1\">" +
                "<col span=\"1\">" +
                "<col span=\"1\" style=\"width:70px;\">" +
                "<col span=\"2\">");
        }

        /// <summary>
        /// Header of estimates table
        /// </summary>
        private void BuildHeader(RenderTreeBuilder builder)
        {
            // The leading null gives an empty header above the expand-button column. The rest
            // match, in order, the data cells added by BuildRow.
            var titles = new string?[] { null, "N.", "Data", "Km", "Centro", "Totale", "Supervisor", "Tipo", "Riparatore", "Intervento", "Rifiuto" };

            foreach (var title in titles)
            {
                // Every main-table header uses HeaderClass with no inline style.
                AddHeaderCell(builder, title, HeaderClass, null);
            }
        }

        /// <summary>
        /// Row of a single estimate
        /// </summary>
        private void BuildRow(RenderTreeBuilder builder, EstimateExt context)
        {
            // First cell of each row holds the expand/collapse button and has no DataLabel.
            builder.OpenComponent<MudTd>(0);
            builder.AddAttribute(1, "Class", "fs-6 px-1");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudIconButton>(0);
                cell.AddAttribute(1, "Icon", context.ShowDetail ? IconExpanded : IconCollapsed);
                cell.AddAttribute(2, "Size", Size.Small);
                // The callback locates the wrapper by dossier number, so the toggle reaches the
                // wrapper that the current list holds.
                cell.AddAttribute(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowBtnPress(context.DossierNumber)));
                cell.CloseComponent();
            }));
            builder.CloseComponent();

            // AuctionToColor's result is passed as the cell's inline style, so the dossier number
            // is styled by auction status.
            AddCell(builder, "N.", context.DossierNumber, FormatterHelper.AuctionToColor(context.AuctionStatus));
            AddCell(builder, "Data", context.CreationDate);
            AddCell(builder, "Km", context.Km);
            AddCell(builder, "Centro", context.Owner);
            // The total is formatted as a euro string before it is handed to AddCell.
            AddCell(builder, "Totale", FormatterHelper.DoubleToStringEuro(context.TotalAmount));
            AddCell(builder, "Supervisor", context.Supervisor);
            AddCell(builder, "Tipo", context.DossierTypeString());
            // The three free-text columns use a smaller font.
            AddCell(builder, "Riparatore", context.Repairer, "font-size:small;");
            AddCell(builder, "Intervento", context.Note, "font-size:small;");
            AddCell(builder, "Rifiuto", context.ReasonForRefusal, "font-size:small;");
        }

        /// <summary>
        /// Expanded row with the details of an estimate
        /// </summary>
        private void BuildDetailRow(RenderTreeBuilder builder, EstimateExt context)
        {
            // Returning before any frame is opened leaves no extra row for collapsed estimates.
            if (!context.ShowDetail) return;

            builder.OpenComponent<MudTr>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(row =>
            {
                row.OpenElement(0, "td");
                // The detail card sits in one cell that spans the table's width.
                row.AddAttribute(1, "colspan", "12");
                row.OpenComponent<MudCard>(2);
                row.AddAttribute(3, "Elevation", 7);
                row.AddAttribute(4, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<MudCardContent>(0);
                    card.AddAttribute(1, "Class", "px-0 pt-2 pb-4 mb-4");
                    // The nested table is rendered inside the card body by BuildDetailTable.
                    card.AddAttribute(2, "ChildContent", (RenderFragment)(content => BuildDetailTable(content, context)));
                    card.CloseComponent();
                }));
                row.CloseComponent();
                row.CloseElement();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Table of the details of an estimate
        /// </summary>
        private static void BuildDetailTable(RenderTreeBuilder builder, EstimateExt context)
        {
            // Binds directly to the estimate's own detail list. No wrapper is needed because
            // detail rows do not expand.
            builder.OpenComponent<MudTable<HistoricalDamageEstimate.EstimateDetail>>(0);
            builder.AddAttribute(1, "Items", context.EstimateDetails);
            builder.AddAttribute(2, "Dense", false);
            builder.AddAttribute(3, "Hover", true);
            builder.AddAttribute(4, "Bordered", true);
            builder.AddAttribute(5, "Breakpoint", Breakpoint.Sm);
            builder.AddAttribute(6, "Elevation", 0);
            // An empty column group leaves detail column widths to the browser.
            builder.AddAttribute(7, "ColGroup", (RenderFragment)(colGroup => { }));
            builder.AddAttribute(8, "HeaderContent", (RenderFragment)BuildDetailHeader);
            builder.AddAttribute(9, "RowTemplate", (RenderFragment<HistoricalDamageEstimate.EstimateDetail>)(detail => row => BuildDetailItem(row, detail)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Header of details table
        /// </summary>
        private static void BuildDetailHeader(RenderTreeBuilder builder)
        {
            // Each damage column follows its time column and has no title, which gives 13 header
            // cells to match the 13 cells of BuildDetailItem.
            var columns = new (string? Title, string CssClass)[]
            {
                ("Partnumber", HeaderClass),
                ("Descrizione", HeaderClass),
                ("Lato", HeaderClass),
                ("SR", HeaderClassAlt),
                (null, HeaderClassAlt),
                ("LA", HeaderClassAlt),
                (null, HeaderClassAlt),
                ("VE", HeaderClassAlt),
                (null, HeaderClassAlt),
                ("ME", HeaderClassAlt),
                ("Q.tà", HeaderClass),
                ("For.", HeaderClass),
                ("Prezzo", HeaderClass)
            };

            foreach (var column in columns)
            {
                // Every detail header cell gets DetailStyle and its own class from the tuple.
                AddHeaderCell(builder, column.Title, column.CssClass, DetailStyle);
            }
        }

        /// <summary>
        /// Row of a single detail
        /// </summary>
        private static void BuildDetailItem(RenderTreeBuilder builder, HistoricalDamageEstimate.EstimateDetail detail)
        {
            // DamageToColumn returns a pair: BuildDetailItem passes Item1 as the cell style and
            // Item2 as its content.
            var damageSR = FormatterHelper.DamageToColumn(detail.DamageSR);
            var damageLA = FormatterHelper.DamageToColumn(detail.DamageLA);
            var damageVE = FormatterHelper.DamageToColumn(detail.DamageVE);

            AddCell(builder, "Partnumber", detail.Partnumber, "font-size:80%; text-align:right;");
            AddCell(builder, "Descrizione", detail.Description, DetailStyle);
            AddCell(builder, "Lato", detail.Side, DetailStyle);
            // Time and damage cells pass hideSmall, so they are dropped in the stacked layout.
            AddCell(builder, "SR", detail.TimeSR, DetailNumberStyle, true);
            AddCell(builder, "SR", damageSR.Item2, damageSR.Item1, true);
            AddCell(builder, "LA", detail.TimeLA, DetailNumberStyle, true);
            AddCell(builder, "SR", damageLA.Item2, damageLA.Item1, true);
            AddCell(builder, "VE", detail.TimeVE, DetailNumberStyle, true);
            AddCell(builder, "SR", damageVE.Item2, damageVE.Item1, true);
            AddCell(builder, "ME", detail.TimeME, DetailNumberStyle, true);
            // Quantity stays visible on small screens.
            AddCell(builder, "Q.tà", detail.Quantity, DetailNumberStyle);
            AddCell(builder, "For.", detail.PartSupplier, "font-size:80%; ");
            // The price is formatted as euros and right-aligned like the part number.
            AddCell(builder, "Prezzo", FormatterHelper.DoubleToStringEuro(detail.Price), "font-size:80%; text-align:right;");
        }

        /// <summary>
        /// Add a header cell, empty when no title is given
        /// </summary>
        private static void AddHeaderCell(RenderTreeBuilder builder, string? title, string cssClass, string? style)
        {
            // The sequence numbers stay fixed even when an attribute is skipped. They only have to
            // rise, so both branches diff correctly.
            builder.OpenComponent<MudTh>(0);
            if (style != null) builder.AddAttribute(1, "Style", style);
            builder.AddAttribute(2, "Class", cssClass);
            // With no title, ChildContent is left out and the header cell renders empty.
            if (title != null) builder.AddAttribute(3, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, title)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Add a data cell
        /// </summary>
        private static void AddCell(RenderTreeBuilder builder, string dataLabel, object? content, string? style = null, bool hideSmall = false)
        {
            // Shared by the main and detail tables. Every cell gets the same class, and style and
            // HideSmall are added only when asked for.
            builder.OpenComponent<MudTd>(0);
            builder.AddAttribute(1, "Class", "fs-6 px-1");
            if (style != null) builder.AddAttribute(2, "Style", style);
            if (hideSmall) builder.AddAttribute(3, "HideSmall", true);
            // The DataLabel is the caption MudTable shows beside the value in its stacked
            // small-screen layout.
            builder.AddAttribute(4, "DataLabel", dataLabel);
            // Content is taken as object: AddContent renders its string form, so dates and numbers
            // appear in the default format.
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, content)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Service for enabling dialog
        /// </summary>
        [Inject] private IDialogService DialogService { get; set; } = null!;     

        /// <summary>
        /// Private wrapper that adds the UI-only expand flag to the shared model, letting MudTable
        /// bind one object per row.
        /// </summary>
        private class EstimateExt : HistoricalDamageEstimate
        {
            /// <summary>
            /// Read by BuildRow for the icon and by BuildDetailRow to decide whether details are
            /// drawn.
            /// </summary>
            public bool ShowDetail { get; set; }

        }
    }
}
