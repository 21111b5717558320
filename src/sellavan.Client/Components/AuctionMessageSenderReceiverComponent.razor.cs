/*
 * Shows and sends the auction messages of one dossier through an injected view model. Each time
 * parameters are set, the view model is initialized with ManagerMessages and DossierId and then
 * refills its message list. After initialization, a timer fetches the messages again every 15
 * seconds and asks for a re-render. Sending builds a request from the component's parameters and
 * the current user's repairer flag and user name, clears the typed text and fetches again. The
 * markup is built by hand in BuildRenderTree: an input row, left out when ReadOnly, sits above a
 * full-width message list.
 */
using sellavan.Client.AuthenticationStateProviders;
using sellavan.Client.ViewModels;
using sellavan.Shared.HttpRequestModels.AuctionMessages;
using sellavan.Shared.Models;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using MudBlazor;

namespace sellavan.Client.Components;

public class AuctionMessageSenderReceiverComponent : ComponentBase, IDisposable
{

    /// <summary>
    /// Created in OnInitializedAsync and disposed in Dispose; while it lives, its callback
    /// refreshes the message list.
    /// </summary>
    Timer? timer;

    [Inject] IAuctionMessageSenderReceiverViewModel AuctionMessageSenderReceiverViewModel { get; set; }
    [Inject] TokenAuthenticationStateProvider TokenAuthenticationStateProvider { get; set; }

    [Parameter] public int RepairerId { get; set; }
    [Parameter] public bool ManagerMessages { get; set; }
    [Parameter] public string? DossierId { get; set; }
    [Parameter] public bool ReadOnly { get; set; }

    /// <summary>
    /// Blazor calls this after OnInitializedAsync on first render and again whenever the parent
    /// passes parameters, so a new DossierId re-initializes the view model; Initialize is awaited
    /// to completion before RetrieveMessagesAsync starts.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        await this.AuctionMessageSenderReceiverViewModel.Initialize(this.ManagerMessages, this.DossierId);
        await this.AuctionMessageSenderReceiverViewModel.RetrieveMessagesAsync();
    }

    protected override async Task OnInitializedAsync()
    {
        // Task.Delay(0) returns an already completed task, so this await does not yield and the
        // timer is created on the same pass.
        await Task.Delay(0);

        // The due time and period are both 15000 ms: the first refresh comes 15 s after
        // initialization and then one every 15 s, with the callback running on a timer thread
        // rather than on a UI event.
        this.timer = new Timer(async stateInfo =>
        {
            await this.AuctionMessageSenderReceiverViewModel.RetrieveMessagesAsync();
            this.StateHasChanged();
        }, new AutoResetEvent(false), 15000, 15000);
    }

    /// <summary>
    /// Bound to the Invia button's OnClick; FromRepairer and UserName come from the authentication
    /// provider at send time, while DossierId and RepairerId come from the parameters.
    /// </summary>
    private async Task SendMessage()
    {
        await this.AuctionMessageSenderReceiverViewModel.SendMessage(new SendAuctionMessageRequestModel
        {
            DossierId = this.DossierId,
            FromRepairer = this.TokenAuthenticationStateProvider.IsRepairer(),
            Message = this.AuctionMessageSenderReceiverViewModel.Message,
            RepairerId = this.RepairerId,
            UserName = this.TokenAuthenticationStateProvider.UserName()
        });

        // Nulling Message empties the bound text field on the next render, and since the button's
        // Disabled test is IsNullOrWhiteSpace(Message), Invia turns disabled again.
        this.AuctionMessageSenderReceiverViewModel.Message = null;

        // Fetching right after sending lists the new message without waiting up to 15 s for the
        // timer.
        await this.AuctionMessageSenderReceiverViewModel.RetrieveMessagesAsync();
    }

    /// <summary>
    /// Stops the periodic refresh once the component leaves the page.
    /// </summary>
    public void Dispose()
    {
        this.timer?.DisposeAsync();
        Console.WriteLine("AuctionMessageSenderReceiverComponent Disposed");
    }

    /// <summary>
    /// Sequence numbers within each builder tell the diffing engine which frames match between
    /// renders; the outer grid always holds the list item and holds the input grid only when
    /// ReadOnly is false.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddAttribute(1, "Spacing", 1);
        builder.AddAttribute(2, "Class", "d-flex align-stretch flex-grow-1 gap-4");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(gridBuilder =>
        {
            if (!this.ReadOnly)
            {
                gridBuilder.OpenComponent<MudGrid>(4);
                gridBuilder.AddAttribute(5, "ChildContent", (RenderFragment)this.BuildMessageInput);
                gridBuilder.CloseComponent();
            }

            gridBuilder.OpenComponent<MudItem>(6);
            gridBuilder.AddAttribute(7, "xs", 12);
            gridBuilder.AddAttribute(8, "ChildContent", (RenderFragment)this.BuildMessageList);
            gridBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Lays out two MudItems on one row: the text field at xs 11 and the send button at xs 1,
    /// filling the 12 grid columns.
    /// </summary>
    private void BuildMessageInput(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "xs", 11);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(itemBuilder =>
        {
            itemBuilder.OpenComponent<MudTextField<string>>(3);
            itemBuilder.AddAttribute(4, "Style", "height: 80px;");
            itemBuilder.AddAttribute(5, "Label", "Messaggio");
            itemBuilder.AddAttribute(6, "Lines", 3);
            itemBuilder.AddAttribute(7, "Variant", Variant.Outlined);
            itemBuilder.AddAttribute(8, "Required", true);
            itemBuilder.AddAttribute(9, "Margin", Margin.Dense);
            // Value reads Message and ValueChanged writes it back, so the view model holds the
            // only copy of the draft text.
            itemBuilder.AddAttribute(10, "Value", this.AuctionMessageSenderReceiverViewModel.Message);
            // Immediate: the text reaches Message as it is typed, so Invia takes it on its first click.
            itemBuilder.AddAttribute(10, "Immediate", true);
            itemBuilder.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
            {
                this.AuctionMessageSenderReceiverViewModel.Message = value;
            }));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(12);
        builder.AddAttribute(13, "xs", 1);
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(itemBuilder =>
        {
            itemBuilder.OpenComponent<MudIconButton>(15);
            itemBuilder.AddAttribute(16, "Style", "height: 80px;");
            itemBuilder.AddAttribute(17, "Variant", Variant.Filled);
            itemBuilder.AddAttribute(18, "DropShadow", false);
            itemBuilder.AddAttribute(19, "Color", Color.Primary);
            itemBuilder.AddAttribute(20, "Icon", Icons.Material.Filled.Send);
            // Re-evaluated on every render; the ValueChanged callback is created with this
            // component as receiver, so each keystroke re-renders and, for example, typing only
            // spaces keeps the button disabled.
            itemBuilder.AddAttribute(21, "Disabled", string.IsNullOrWhiteSpace(this.AuctionMessageSenderReceiverViewModel.Message));
            itemBuilder.AddAttribute(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, this.SendMessage));
            itemBuilder.AddAttribute(23, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.AddMarkupContent(24, "<strong>Invia</strong>");
            }));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Three cases: Messages null draws nothing, an empty sequence draws the "Nessun messaggio
    /// disponibile" alert, and one or more messages draw the table.
    /// </summary>
    private void BuildMessageList(RenderTreeBuilder builder)
    {
        var messages = this.AuctionMessageSenderReceiverViewModel.Messages;
        if (messages == null)
        {
            return;
        }

        if (messages.Count() == 0)
        {
            builder.OpenComponent<MudAlert>(0);
            builder.AddAttribute(1, "Severity", Severity.Info);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(alertBuilder =>
            {
                alertBuilder.AddContent(3, "Nessun messaggio disponibile");
            }));
            builder.CloseComponent();
        }

        if (messages.Count() > 0)
        {
            builder.OpenComponent<MudTable<AuctionMessageInfo>>(4);
            builder.AddAttribute(5, "Items", messages);
            builder.AddAttribute(6, "Dense", true);
            builder.AddAttribute(7, "Hover", true);
            builder.AddAttribute(8, "Bordered", true);
            builder.AddAttribute(9, "Striped", true);
            builder.AddAttribute(10, "Outlined", true);
            builder.AddAttribute(11, "Breakpoint", Breakpoint.Sm);
            builder.AddAttribute(12, "Elevation", 0);
            builder.AddAttribute(13, "HeaderContent", (RenderFragment)(headerBuilder =>
            {
                headerBuilder.OpenComponent<MudTh>(14);
                headerBuilder.AddAttribute(15, "Class", "col pa-1");
                headerBuilder.AddAttribute(16, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(17, "Messaggio")));
                headerBuilder.CloseComponent();

                headerBuilder.OpenComponent<MudTh>(18);
                headerBuilder.AddAttribute(19, "Class", "col pa-1");
                headerBuilder.AddAttribute(20, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(21, "Del")));
                headerBuilder.CloseComponent();

                headerBuilder.OpenComponent<MudTh>(22);
                headerBuilder.AddAttribute(23, "Class", "col pa-1");
                headerBuilder.AddAttribute(24, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(25, "Mitt.")));
                headerBuilder.CloseComponent();
            }));
            // RowTemplate is applied once per message; DataLabel gives each cell its caption when
            // the table stacks cells below the Sm breakpoint.
            builder.AddAttribute(26, "RowTemplate", (RenderFragment<AuctionMessageInfo>)(context => rowBuilder =>
            {
                rowBuilder.OpenComponent<MudTd>(27);
                rowBuilder.AddAttribute(28, "Class", "pa-1");
                rowBuilder.AddAttribute(29, "DataLabel", "Messaggio");
                rowBuilder.AddAttribute(30, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(31, context.Message)));
                rowBuilder.CloseComponent();

                rowBuilder.OpenComponent<MudTd>(32);
                rowBuilder.AddAttribute(33, "Class", "pa-1");
                rowBuilder.AddAttribute(34, "DataLabel", "Del");
                // MessageDate is written with AddContent's default text conversion, with no
                // explicit format.
                rowBuilder.AddAttribute(35, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(36, context.MessageDate)));
                rowBuilder.CloseComponent();

                rowBuilder.OpenComponent<MudTd>(37);
                rowBuilder.AddAttribute(38, "Class", "pa-1");
                rowBuilder.AddAttribute(39, "DataLabel", "Mitt.");
                rowBuilder.AddAttribute(40, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(41, context.UserName)));
                rowBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
