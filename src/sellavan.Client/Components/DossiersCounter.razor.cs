using sellavan.Client.Services;
using sellavan.Shared.Helpers;
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Net;

namespace sellavan.Client.Components;
public class DossiersCounter : ComponentBase
{

    [Parameter]
    public IDossierCounter CounterInfo { get; set; } = null!;

    /// <summary>
    /// SVG path markup passed directly to MudIcon as its Icon value.
    /// </summary>
    private const string CounterIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M19 3H4.99c-1.11 0-1.98.89-1.98 2L3 19c0 1.1.88 2 1.99 2H19c1.1 0 2-.9 2-2V5c0-1.11-.9-2-2-2zm0 12h-4c0 1.66-1.35 3-3 3s-3-1.34-3-3H4.99V5H19v10z\"/>";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // The handler sits on the plain outer div rather than on the card, so a click on any part
        // of the card reaches it.
        builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToDossiers));
        builder.OpenComponent<MudCard>(2);
        builder.AddAttribute(3, "Outlined", true);
        builder.AddAttribute(4, "Class", "mud-ripple");
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<MudCardHeader>(6);
            card.AddAttribute(7, "Class", "pa-3");
            card.AddAttribute(8, "CardHeaderAvatar", (RenderFragment)(avatar =>
            {
                avatar.OpenComponent<MudAvatar>(9);
                // The avatar's inline style string comes from FormatterHelper, computed from the
                // counter's Status.
                avatar.AddAttribute(10, "Style", FormatterHelper.AuctionToColor(CounterInfo.Status));
                avatar.AddAttribute(11, "ChildContent", (RenderFragment)(icon =>
                {
                    icon.OpenComponent<MudIcon>(12);
                    icon.AddAttribute(13, "Icon", CounterIcon);
                    icon.CloseComponent();
                }));
                avatar.CloseComponent();
            }));
            card.AddAttribute(14, "CardHeaderContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudText>(15);
                content.AddAttribute(16, "Typo", Typo.body1);
                content.AddAttribute(17, "ChildContent", (RenderFragment)(label => label.AddContent(18, CounterInfo.StatusLabel)));
                content.CloseComponent();

                content.OpenComponent<MudText>(20);
                content.AddAttribute(21, "Typo", Typo.body2);
                content.AddAttribute(22, "ChildContent", (RenderFragment)(count =>
                {
                    // The count and the suffix are added as two text frames, so a count of 7 reads
                    // "7 pratiche".
                    count.AddContent(23, CounterInfo.DossierCount);
                    count.AddContent(24, " pratiche");
                }));
                content.CloseComponent();
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    public string _style => "background-color:" + CounterInfo.Color;
    /// <summary>
    /// WebUtility.UrlEncode escapes the label so spaces or slashes cannot split the path. For
    /// example, label "In corso" with status 3 gives "/dossiers/In+corso/3".
    /// </summary>
    public string _dossiersLink => $"/dossiers/{WebUtility.UrlEncode(CounterInfo.StatusLabel)}/{CounterInfo.Status}";
    private async Task ToDossiers()
    {
        await Task.Delay(0);

        // Client-side navigation to the route built above.
        NavigationManager.NavigateTo(_dossiersLink);
    }

    [Inject]
    private IFindDossiersState FindDossiersState { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;
}
