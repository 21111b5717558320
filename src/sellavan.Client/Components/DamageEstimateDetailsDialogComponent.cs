/*
 * Renders a modal MudBlazor dialog that lists the lines of a damage estimate in a dense, striped
 * table. The caller supplies Details, DossierNumber and Plate as parameters. The title shows the
 * dossier number and plate, and each EstimateDetail in Details becomes one table row of fifteen
 * cells. Numeric fields pass through FormatterHelper for currency, percentage and damage display,
 * and the damage columns also take their inline style from that helper. Nothing is rendered until
 * Details is non-null, and Close uses the cascading dialog instance to dismiss the dialog with a
 * cancel result.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using sellavan.Shared.Helpers;
using static sellavan.Shared.Models.DossierDetail.DamageEstimate;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace sellavan.Client.Components
{
    /// <summary>
    /// Component meant to be shown as the content of a MudBlazor dialog. Its markup is built
    /// entirely in code, so every frame opened below is paired with a matching close call on the
    /// same builder.
    /// </summary>
    public class DamageEstimateDetailsDialogComponent : ComponentBase
    {
        /// <summary>
        /// SVG markup passed unchanged as the MudIcon Icon value in the title. MudIcon draws an
        /// icon given as an SVG string, so this value must stay well-formed markup.
        /// </summary>
        private const string EstimateIcon = "<path d=\"M0,0h24v24H0V0z\" fill=\"none\"/><g><path d=\"M19.5,3.5L18,2l-1.5,1.5L15,2l-1.5,1.5L12,2l-1.5,1.5L9,2L7.5,3.5L6,2v14H3v3c0,1.66,1.34,3,3,3h12c1.66,0,3-1.34,3-3V2 L19.5,3.5z M19,19c0,0.55-0.45,1-1,1s-1-0.45-1-1v-3H8V5h11V19z\"/><rect height=\"2\" width=\"6\" x=\"9\" y=\"7\"/><rect height=\"2\" width=\"2\" x=\"16\" y=\"7\"/><rect height=\"2\" width=\"6\" x=\"9\" y=\"10\"/><rect height=\"2\" width=\"2\" x=\"16\" y=\"10\"/></g>";

        /// <summary>
        /// Shared class and inline style for every header cell, so changing them restyles all
        /// fifteen headers at once. Row cells use CellClass and the cell styles below instead.
        /// </summary>
        private const string HeaderClass = "fs-5 col px-1";
        private const string HeaderStyle = "font-size:80%;";
        private const string CellClass = "fs-6 px-1";
        private const string CellStyle = "font-size:80%;";
        /// <summary>
        /// Right alignment for the numeric cells: times, quantity, price, discount and net total.
        /// The side column uses its own centred style inline, and the damage columns take their
        /// style from FormatterHelper.
        /// </summary>
        private const string CellStyleRight = "font-size:80%; text-align:right";
        /// <summary>
        /// Whitespace-only markup emitted between sibling cells; it adds text nodes but no visible
        /// content.
        /// </summary>
        private const string Separator = "\r\n                        ";

        /// <summary>
        /// Builds the whole tree in one pass. Sequence numbers are literal constants tied to each
        /// call site so the renderer can match frames between renders. A new frame needs its own
        /// constant, unique within this method and in ascending source order, and sequence numbers
        /// must never be computed at run time.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // With Details null nothing is emitted, not even the dialog shell, so the component
            // stays blank until the parameter arrives. An empty but non-null sequence still
            // renders the dialog and a table with headers and no rows.
            if (Details == null)
            {
                return;
            }

            // MudDialog takes its title and body as RenderFragment attributes. Each lambda below
            // receives its own builder, and nested frames must be opened and closed on that
            // builder only.
            __builder.OpenComponent<MudDialog>(0);
            // Title fragment: an h6 MudText holding the icon followed by the bold title text.
            __builder.AddAttribute(1, "TitleContent", (RenderFragment)((__builder2) => {
                __builder2.OpenComponent<MudText>(2);
                __builder2.AddAttribute(3, "Typo", Typo.h6);
                __builder2.AddAttribute(4, "ChildContent", (RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<MudIcon>(5);
                    __builder3.AddAttribute(6, "Icon", EstimateIcon);
                    __builder3.AddAttribute(7, "Class", "mr-3 mb-n1");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(8, "\r\n                ");
                    __builder3.OpenElement(9, "strong");
                    // The title reads as one line built from five content frames; for example,
                    // DossierNumber 1234 and Plate "AB123CD" give "Preventivo (1234 - AB123CD)".
                    __builder3.AddContent(10, "Preventivo (");
                    __builder3.AddContent(11, DossierNumber);
                    __builder3.AddContent(12, " - ");
                    __builder3.AddContent(13, Plate);
                    __builder3.AddContent(14, ")");
                    __builder3.CloseElement();
                }));
                __builder2.CloseComponent();
            }));
            __builder.AddAttribute(15, "DialogContent", (RenderFragment)((__builder2) => {
                __builder2.OpenComponent<MudContainer>(16);
                // Caps the body at 700px and scrolls vertically beyond that, so long estimates
                // stay inside the dialog instead of stretching it.
                __builder2.AddAttribute(17, "Style", "max-height: 700px; overflow-y: auto;");
                __builder2.AddAttribute(18, "Class", "px-1");
                __builder2.AddAttribute(19, "ChildContent", (RenderFragment)((__builder3) => {
                    // Table typed on EstimateDetail, with Items bound directly to Details, so rows
                    // appear in the order the sequence enumerates.
                    __builder3.OpenComponent<MudTable<EstimateDetail>>(20);
                    __builder3.AddAttribute(21, "Items", Details);
                    __builder3.AddAttribute(22, "Dense", true);
                    __builder3.AddAttribute(23, "Hover", true);
                    __builder3.AddAttribute(24, "Bordered", true);
                    // Below the Sm breakpoint MudTable switches to its stacked layout, where each
                    // cell shows its DataLabel and cells marked HideSmall are left out.
                    __builder3.AddAttribute(25, "Breakpoint", Breakpoint.Sm);
                    __builder3.AddAttribute(26, "Striped", true);
                    __builder3.AddAttribute(27, "FixedHeader", true);
                    // Header cells must line up one to one with the fifteen row cells in
                    // RowTemplate. The three untitled headers sit over the damage columns that
                    // follow SR, LA and VE. Adding, removing or reordering a column therefore
                    // means changing both lists in step.
                    __builder3.AddAttribute(28, "HeaderContent", (RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<MudTh>(29);
                        __builder4.AddAttribute(30, "Class", HeaderClass);
                        __builder4.AddAttribute(31, "Style", HeaderStyle);
                        __builder4.AddAttribute(32, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(33, "P.N.")));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(34, Separator);
                        __builder4.OpenComponent<MudTh>(35);
                        __builder4.AddAttribute(36, "Class", HeaderClass);
                        __builder4.AddAttribute(37, "Style", HeaderStyle);
                        __builder4.AddAttribute(38, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(39, "Descrizione")));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(40, Separator);
                        __builder4.OpenComponent<MudTh>(41);
                        __builder4.AddAttribute(42, "Class", HeaderClass);
                        __builder4.AddAttribute(43, "Style", HeaderStyle);
                        __builder4.AddAttribute(44, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(45, "Lato")));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(46, Separator);
                        __builder4.OpenComponent<MudTh>(47);
                        __builder4.AddAttribute(48, "Class", HeaderClass);
                        __builder4.AddAttribute(49, "Style", HeaderStyle);
                        __builder4.AddAttribute(50, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(51, "SR")));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(52, Separator);
                        // Untitled header above the SR damage cell.
                        __builder4.OpenComponent<MudTh>(53);
                        __builder4.AddAttribute(54, "Class", HeaderClass);
                        __builder4.AddAttribute(55, "Style", HeaderStyle);
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(56, Separator);
                        __builder4.OpenComponent<MudTh>(57);
                        __builder4.AddAttribute(58, "Class", HeaderClass);
                        __builder4.AddAttribute(59, "Style", HeaderStyle);
                        __builder4.AddAttribute(60, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(61, "LA")));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(62, Separator);
                        __builder4.OpenComponent<MudTh>(63);
                        __builder4.AddAttribute(64, "Class", HeaderClass);
                        __builder4.AddAttribute(65, "Style", HeaderStyle);
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(66, Separator);
                        __builder4.OpenComponent<MudTh>(67);
                        __builder4.AddAttribute(68, "Class", HeaderClass);
                        __builder4.AddAttribute(69, "Style", HeaderStyle);
                        __builder4.AddAttribute(70, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(71, "VE")));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(72, Separator);
                        __builder4.OpenComponent<MudTh>(73);
                        __builder4.AddAttribute(74, "Class", HeaderClass);
                        __builder4.AddAttribute(75, "Style", HeaderStyle);
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(76, Separator);
                        __builder4.OpenComponent<MudTh>(77);
                        __builder4.AddAttribute(78, "Class", HeaderClass);
                        __builder4.AddAttribute(79, "Style", HeaderStyle);
                        __builder4.AddAttribute(80, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(81, "ME")));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(82, Separator);
                        __builder4.OpenComponent<MudTh>(83);
                        __builder4.AddAttribute(84, "Class", HeaderClass);
                        __builder4.AddAttribute(85, "Style", HeaderStyle);
                        // Added as markup rather than plain text, so this string is inserted into
                        // the page without HTML encoding.
                        __builder4.AddAttribute(86, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddMarkupContent(87, "Q.tà")));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(88, Separator);
                        __builder4.OpenComponent<MudTh>(89);
                        __builder4.AddAttribute(90, "Class", HeaderClass);
                        __builder4.AddAttribute(91, "Style", HeaderStyle);
                        __builder4.AddAttribute(92, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(93, "For.")));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(94, Separator);
                        __builder4.OpenComponent<MudTh>(95);
                        __builder4.AddAttribute(96, "Class", HeaderClass);
                        __builder4.AddAttribute(97, "Style", HeaderStyle);
                        __builder4.AddAttribute(98, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(99, "Prezzo")));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(100, Separator);
                        __builder4.OpenComponent<MudTh>(101);
                        __builder4.AddAttribute(102, "Class", HeaderClass);
                        __builder4.AddAttribute(103, "Style", HeaderStyle);
                        __builder4.AddAttribute(104, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(105, "Sconto")));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(106, Separator);
                        __builder4.OpenComponent<MudTh>(107);
                        __builder4.AddAttribute(108, "Class", HeaderClass);
                        __builder4.AddAttribute(109, "Style", HeaderStyle);
                        __builder4.AddAttribute(110, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(111, "Netto")));
                        __builder4.CloseComponent();
                    }));
                    // Called once per item, with that item as context. The cell order here is the
                    // column order and must mirror HeaderContent above.
                    __builder3.AddAttribute(112, "RowTemplate", (RenderFragment<EstimateDetail>)((context) => (__builder4) => {
                        __builder4.OpenComponent<MudTd>(113);
                        __builder4.AddAttribute(114, "Class", CellClass);
                        __builder4.AddAttribute(115, "Style", CellStyle);
                        // This DataLabel is only shown in the stacked small-screen layout.
                        __builder4.AddAttribute(116, "DataLabel", "Partnumner");
                        __builder4.AddAttribute(117, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(118, context.Partnumber)));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(119, Separator);
                        __builder4.OpenComponent<MudTd>(120);
                        __builder4.AddAttribute(121, "Class", CellClass);
                        __builder4.AddAttribute(122, "Style", CellStyle);
                        __builder4.AddAttribute(123, "DataLabel", " Descrizione");
                        __builder4.AddAttribute(124, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(125, context.Description)));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(126, Separator);
                        __builder4.OpenComponent<MudTd>(127);
                        __builder4.AddAttribute(128, "Class", CellClass);
                        // Only the side column uses a centred inline style instead of one of the
                        // shared cell styles.
                        __builder4.AddAttribute(129, "Style", "font-size:80%; text-align:center;");
                        __builder4.AddAttribute(130, "DataLabel", "Lato");
                        __builder4.AddAttribute(131, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(132, context.Side)));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(133, Separator);
                        __builder4.OpenComponent<MudTd>(134);
                        __builder4.AddAttribute(135, "Class", CellClass);
                        __builder4.AddAttribute(136, "Style", CellStyleRight);
                        // The time and damage cells for SR, LA, VE and ME are hidden in the
                        // stacked layout. That leaves part number, description, side, quantity,
                        // supplier, price, discount and net.
                        __builder4.AddAttribute(137, "HideSmall", true);
                        __builder4.AddAttribute(138, "DataLabel", "SR");
                        __builder4.AddAttribute(139, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(140, context.TimeSR)));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(141, Separator);
                        __builder4.OpenComponent<MudTd>(142);
                        __builder4.AddAttribute(143, "Class", CellClass);
                        // DamageToColumn returns a pair: Item1 becomes this cell's inline style
                        // and Item2 its text. It is called separately for each, so both come from
                        // the same DamageSR value; the LA and VE damage cells follow the same
                        // pattern.
                        __builder4.AddAttribute(144, "Style", FormatterHelper.DamageToColumn(context.DamageSR).Item1);
                        __builder4.AddAttribute(145, "HideSmall", true);
                        __builder4.AddAttribute(146, "DataLabel", "SR");
                        __builder4.AddAttribute(147, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(148, FormatterHelper.DamageToColumn(context.DamageSR).Item2)));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(149, Separator);
                        __builder4.OpenComponent<MudTd>(150);
                        __builder4.AddAttribute(151, "Class", CellClass);
                        __builder4.AddAttribute(152, "Style", CellStyleRight);
                        __builder4.AddAttribute(153, "HideSmall", true);
                        __builder4.AddAttribute(154, "DataLabel", "LA");
                        __builder4.AddAttribute(155, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(156, context.TimeLA)));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(157, Separator);
                        __builder4.OpenComponent<MudTd>(158);
                        __builder4.AddAttribute(159, "Class", CellClass);
                        __builder4.AddAttribute(160, "Style", FormatterHelper.DamageToColumn(context.DamageLA).Item1);
                        __builder4.AddAttribute(161, "HideSmall", true);
                        __builder4.AddAttribute(162, "DataLabel", "LA");
                        __builder4.AddAttribute(163, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(164, FormatterHelper.DamageToColumn(context.DamageLA).Item2)));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(165, Separator);
                        __builder4.OpenComponent<MudTd>(166);
                        __builder4.AddAttribute(167, "Class", CellClass);
                        __builder4.AddAttribute(168, "Style", CellStyleRight);
                        __builder4.AddAttribute(169, "HideSmall", true);
                        __builder4.AddAttribute(170, "DataLabel", "VE");
                        __builder4.AddAttribute(171, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(172, context.TimeVE)));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(173, Separator);
                        __builder4.OpenComponent<MudTd>(174);
                        __builder4.AddAttribute(175, "Class", CellClass);
                        __builder4.AddAttribute(176, "Style", FormatterHelper.DamageToColumn(context.DamageVE).Item1);
                        __builder4.AddAttribute(177, "HideSmall", true);
                        __builder4.AddAttribute(178, "DataLabel", "VE");
                        __builder4.AddAttribute(179, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(180, FormatterHelper.DamageToColumn(context.DamageVE).Item2)));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(181, Separator);
                        __builder4.OpenComponent<MudTd>(182);
                        __builder4.AddAttribute(183, "Class", CellClass);
                        __builder4.AddAttribute(184, "Style", CellStyleRight);
                        __builder4.AddAttribute(185, "HideSmall", true);
                        __builder4.AddAttribute(186, "DataLabel", "ME");
                        __builder4.AddAttribute(187, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(188, context.TimeME)));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(189, Separator);
                        __builder4.OpenComponent<MudTd>(190);
                        __builder4.AddAttribute(191, "Class", CellClass);
                        __builder4.AddAttribute(192, "Style", CellStyleRight);
                        __builder4.AddAttribute(193, "DataLabel", "Quantità");
                        __builder4.AddAttribute(194, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(195, context.Quantity)));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(196, Separator);
                        __builder4.OpenComponent<MudTd>(197);
                        __builder4.AddAttribute(198, "Class", CellClass);
                        __builder4.AddAttribute(199, "Style", CellStyle);
                        __builder4.AddAttribute(200, "DataLabel", "For.");
                        __builder4.AddAttribute(201, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(202, context.PartSupplier)));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(203, Separator);
                        __builder4.OpenComponent<MudTd>(204);
                        __builder4.AddAttribute(205, "Class", CellClass);
                        __builder4.AddAttribute(206, "Style", CellStyleRight);
                        __builder4.AddAttribute(207, "DataLabel", "Prezzo");
                        // Price and RowTotal both go through DoubleToStringEuro, so the two
                        // currency columns format alike. RowTotal is read as given, not computed
                        // here from price, quantity and discount.
                        __builder4.AddAttribute(208, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(209, FormatterHelper.DoubleToStringEuro(context.Price))));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(210, Separator);
                        __builder4.OpenComponent<MudTd>(211);
                        __builder4.AddAttribute(212, "Class", CellClass);
                        __builder4.AddAttribute(213, "Style", CellStyleRight);
                        __builder4.AddAttribute(214, "DataLabel", "Sconto");
                        // Only Discount1 is displayed, formatted through PercToString.
                        __builder4.AddAttribute(215, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(216, FormatterHelper.PercToString(context.Discount1))));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(217, Separator);
                        __builder4.OpenComponent<MudTd>(218);
                        __builder4.AddAttribute(219, "Class", CellClass);
                        __builder4.AddAttribute(220, "Style", CellStyleRight);
                        __builder4.AddAttribute(221, "DataLabel", "Netto");
                        __builder4.AddAttribute(222, "ChildContent", (RenderFragment)((__builder5) => __builder5.AddContent(223, FormatterHelper.DoubleToStringEuro(context.RowTotal))));
                        __builder4.CloseComponent();
                    }));
                    // Closes the table. The closes at the end of each enclosing level then unwind
                    // the container and the dialog, in reverse of their opening order.
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }

        /// <summary>
        /// Cascaded by the dialog host that shows this component; Close depends on it being
        /// present.
        /// </summary>
        [CascadingParameter] private MudDialogInstance MudDialog { get; set; }
        /// <summary>
        /// Sequence of estimate lines bound to the table; null suppresses all rendering.
        /// </summary>
        [Parameter] public IEnumerable<EstimateDetail> Details { get; set; }
        /// <summary>
        /// Shown in the dialog title together with Plate.
        /// </summary>
        [Parameter] public int DossierNumber { get; set; }
        [Parameter] public string Plate { get; set; }

        /// <summary>
        /// Runs after each parameter assignment and before rendering. It only writes a diagnostic
        /// count to the console, then defers to the base implementation.
        /// </summary>
        protected override Task OnParametersSetAsync()
        {
            // Count() enumerates the whole sequence; a null Details prints 0.
            System.Console.WriteLine($"Details count: {Details?.Count() ?? 0}");
            return base.OnParametersSetAsync();
        }

        /// <summary>
        /// Dismisses the dialog with a cancel result, so code awaiting the dialog's result sees it
        /// as cancelled rather than confirmed.
        /// </summary>
        private void Close()
        {
            MudDialog.Close(DialogResult.Cancel());
        }
    }
}
