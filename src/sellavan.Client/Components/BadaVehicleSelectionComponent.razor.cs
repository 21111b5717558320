/*
 * Searches vehicle models from typed text and reports the detail the user picks to the parent
 * through OnVehicleSelected. Typing is debounced by 500 ms; then empty text clears the view
 * model's data and any other text fetches matching models. Results appear as a list of models,
 * each followed by its versions, and each version opens a nested list of details. Clicking a model
 * calls SelectModel and re-renders. Clicking a detail selects it, sends the selected detail to the
 * parent, then clears the data so the list disappears.
 */
using sellavan.Client.ViewModels;
using sellavan.Shared.Models;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using MudBlazor;

namespace sellavan.Client.Components;

public class BadaVehicleSelectionComponent : ComponentBase
{
    /// <summary>
    /// Only mirrors the field's text for binding; searches use the string handed to
    /// HandleIntervalElapsed.
    /// </summary>
    private string? _searchedText;

    [Inject] private IBadaVehicleSelectionViewModel BadaVehicleSelectionViewModel { get; set; } = default!;
    [Parameter] public EventCallback<BadaVehicleSelectionResult> OnVehicleSelected { get; set; }

    /// <summary>
    /// Runs once the user stops typing for the debounce interval; both branches end with
    /// StateHasChanged so the list reflects the cleared or newly fetched models.
    /// </summary>
    private async Task HandleIntervalElapsed(string modelDescription)
    {
        if (string.IsNullOrEmpty(modelDescription))
        {
            this.BadaVehicleSelectionViewModel.ClearData();
        }
        else
        {
            await this.BadaVehicleSelectionViewModel.RetrieveVehiclesModelsAsync(modelDescription);
        }
        this.StateHasChanged();
    }

    private async Task ModelClicked(BadaVehicleModel model)
    {
        await this.BadaVehicleSelectionViewModel.SelectModel(model);
        this.StateHasChanged();
    }

    private void VersionClicked(BadaVehicleVersion version)
    {
        this.BadaVehicleSelectionViewModel.SelectVersion(version);
        this.StateHasChanged();
    }

    /// <summary>
    /// Order matters: SelectVersionDetail must run before SelectVehicle, which reads
    /// GetSelectedVersionDetail, and ClearData comes last so the parent receives the pick before
    /// the list is emptied.
    /// </summary>
    private async void VersionDetailClicked(BadaVehicleVersionDetail version)
    {
        this.BadaVehicleSelectionViewModel.SelectVersionDetail(version);
        await this.SelectVehicle();
        this.BadaVehicleSelectionViewModel.ClearData();
        this.StateHasChanged();
    }

    private BadaVehicleVersion? GetSelectedVersion()
    {
        return this.BadaVehicleSelectionViewModel.GetSelectedVersion();
    }

    private async Task SelectVehicle()
    {
        await this.OnVehicleSelected.InvokeAsync(this.BadaVehicleSelectionViewModel.GetSelectedVersionDetail());
    }

    /// <summary>
    /// Avatars carrying the logo-make class hide their svg placeholder icon and show a centred,
    /// cover-sized background image; logo-1042 is the only class given an image here.
    /// </summary>
    private const string LogoStyles = """
        <style>
            /* Common */

            div.mud-avatar.logo-make svg {
                display: none;
            }

            div.mud-avatar.logo-make {
                background-position: center;
                background-size: cover;
            }

            /* Logos */

            div.mud-avatar.logo-make.logo-1042 {
                background-image: url("/logo.png");
            }
        </style>
        """;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");

        builder.OpenComponent<MudTextField<string>>(1);
        builder.AddAttribute(2, "Label", "Seleziona veicolo");
        builder.AddAttribute(3, "Variant", Variant.Outlined);
        builder.AddAttribute(4, "Adornment", Adornment.End);
        builder.AddAttribute(5, "AdornmentIcon", Icons.Material.Filled.Search);
        // The value is in milliseconds as a double; OnDebounceIntervalElapsed fires with the
        // current text after 500 ms without input.
        builder.AddAttribute(6, "DebounceInterval", 500d);
        builder.AddAttribute(7, "OnDebounceIntervalElapsed", EventCallback.Factory.Create<string>(this, this.HandleIntervalElapsed));
        builder.AddAttribute(8, "Value", this._searchedText);
        builder.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
        {
            this._searchedText = value;
        }));
        builder.CloseComponent();

        // The results panel is drawn only when at least one model has been fetched.
        if (this.BadaVehicleSelectionViewModel.VehiclesModels != null && this.BadaVehicleSelectionViewModel.VehiclesModels.Count() > 0)
        {
            builder.OpenComponent<MudPaper>(10);
            builder.AddAttribute(11, "Width", "100%");
            builder.AddAttribute(12, "Class", "mt-4");
            builder.AddAttribute(13, "Outlined", true);
            builder.AddAttribute(14, "Elevation", 0);
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(paperBuilder =>
            {
                paperBuilder.OpenComponent<MudList<BadaVehicleModel>>(16);
                paperBuilder.AddAttribute(18, "ChildContent", (RenderFragment)this.BuildModelList);
                paperBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        builder.CloseElement();
        // The style block is emitted after the div on every render, outside the search field and
        // list.
        builder.AddMarkupContent(19, LogoStyles);
    }

    private void BuildModelList(RenderTreeBuilder builder)
    {
        if (this.BadaVehicleSelectionViewModel.VehiclesModels == null)
        {
            return;
        }

        foreach (var model in this.BadaVehicleSelectionViewModel.VehiclesModels)
        {
            builder.OpenComponent<MudListItem<BadaVehicleModel>>(0);
            // Since C# 5, each foreach iteration gets its own model variable, so every item's
            // click passes its own model to ModelClicked.
            builder.AddAttribute(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => this.ModelClicked(model)));
            builder.AddAttribute(2, "AvatarContent", (RenderFragment)(avatar =>
            {
                avatar.OpenComponent<MudAvatar>(0);
                avatar.AddAttribute(1, "Class", model.MakeStyleClass);
                avatar.AddAttribute(2, "ChildContent", (RenderFragment)(icon =>
                {
                    icon.OpenComponent<MudIcon>(0);
                    icon.AddAttribute(1, "Icon", Icons.Material.Filled.Help);
                    icon.CloseComponent();
                }));
                avatar.CloseComponent();
            }));
            builder.AddAttribute(4, "Dense", (bool?)true);
            builder.AddAttribute(5, "Text", model.ToString());
            builder.CloseComponent();

            // Models without Versions show only their own row.
            if (model.Versions == null)
            {
                continue;
            }

            // Version items are siblings after their model item, not children; each carries a
            // nested list of its details and has no OnClick of its own.
            foreach (var version in model.Versions)
            {
                builder.OpenComponent<MudListItem<BadaVehicleModel>>(6);
                builder.AddAttribute(7, "Text", version.Name);
                builder.AddAttribute(8, "Dense", (bool?)true);
                builder.AddAttribute(9, "NestedList", (RenderFragment)(nestedBuilder =>
                {
                    foreach (var detail in version.Details)
                    {
                        nestedBuilder.OpenComponent<MudListItem<BadaVehicleModel>>(10);
                        nestedBuilder.AddAttribute(11, "Text", detail.ToString());
                        // Each detail item passes its own detail to VersionDetailClicked, which
                        // ends the selection.
                        nestedBuilder.AddAttribute(12, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => this.VersionDetailClicked(detail)));
                        nestedBuilder.AddAttribute(13, "Dense", (bool?)true);
                        nestedBuilder.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }
        }
    }
}
