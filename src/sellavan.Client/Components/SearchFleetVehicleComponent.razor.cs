/*
 * Looks up a vehicle by plate through the injected view model and lets the user pick a specific
 * make, model and version from the result. Each time parameters are set it runs a search, then
 * BuildRenderTree branches on SearchVehiclesResult. If makes were found it shows a
 * make/model/version tree. If the result exists but has no makes it shows an alert plus a manual
 * BadaVehicleSelectionComponent picker. If the result is null it shows skeleton placeholders. Both
 * selection paths end in OnVehicleSelected with a SearchFleetVehicleResult that pairs the chosen
 * vehicle with the plate and VIN taken from the search result.
 */
using sellavan.Client.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace sellavan.Client.Components
{
    public class SearchFleetVehicleComponent : ComponentBase
    {
        [Inject]
        ISearchFleetVehicleViewModel SearchFleetVehicleViewModel { get; set; }
        [Inject]
        ISnackbar Snackbar { get; set; }
        [Parameter]
        public string Plate { get; set; }
        [Parameter]
        public string VIN { get; set; }
        [Parameter]
        public EventCallback<SearchFleetVehicleViewModel.SearchFleetVehicleResult> OnVehicleSelected { get; set; }

        /// <summary>
        /// Blazor awaits this before the first OnParametersSetAsync call, so Initialize has
        /// finished before any search runs.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await SearchFleetVehicleViewModel.Initialize();
        }

        /// <summary>
        /// Runs after initialization and again whenever the parent supplies parameters, so a new
        /// Plate leads to a fresh search.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            try
            {
                // The render that follows reads SearchVehiclesResult, so whatever this search
                // leaves there decides which of the three views appears.
                await SearchFleetVehicleViewModel.SearchVehiclesAsync(Plate, "");
            }
            catch (Exception)
            {
                // A failed search leaves the result null, which renders the loading skeleton, and
                // tells the user that the search failed.
                SearchFleetVehicleViewModel.SearchVehiclesResult = null;
                Snackbar.Add("Ricerca del veicolo non riuscita.", Severity.Error);
            }
        }

        /// <summary>
        /// Rebuilds the full selection from the four codes captured by the clicked version item. It
        /// first matches the make on vehicle type and make code together, then finds the model by
        /// code within that make, then the version by code within that model. For example, clicking
        /// version 7 of model 3 under make 12 of type 1 finds make (1, 12), then its model 3, then
        /// that model's version 7. It then copies their codes and descriptions into the
        /// BadaVehicleSelectionResult.
        /// </summary>
        private async Task VehicleSelected(int typeCode, int makeCode, int modelCode, int versionCode)
        {
            var _make = SearchFleetVehicleViewModel.SearchVehiclesResult.Makes.FirstOrDefault(e => e.VehicleTypeCode == typeCode && e.Code == makeCode);
            var _model = _make.Models.FirstOrDefault(e => e.Code == modelCode);
            var _version = _model.Versions.FirstOrDefault(e => e.Code == versionCode);

            // Plate and VIN come from the search result, not from this component's parameters.
            await OnVehicleSelected.InvokeAsync(new SearchFleetVehicleViewModel.SearchFleetVehicleResult()
            {
                BadaVehicle = new BadaVehicleSelectionResult()
                {
                    MakeCode = _make.Code,
                    MakeDescription = _make.Description,
                    ModelCode = _model.Code,
                    ModelDescription = _model.Description,
                    TypeCode = _make.VehicleTypeCode,
                    VersionCode = _version.Code,
                    VersionDescription = _version.Description
                },
                Plate = SearchFleetVehicleViewModel.SearchVehiclesResult.Plate,
                VIN = SearchFleetVehicleViewModel.SearchVehiclesResult.Vin
            });
        }

        /// <summary>
        /// Handles the manual path shown when the search found no makes. The picker already
        /// supplies a complete BadaVehicleSelectionResult, so only the plate and VIN from the
        /// search result are added.
        /// </summary>
        private async Task VehicleSelectedAlternative(BadaVehicleSelectionResult result)
        {
            await OnVehicleSelected.InvokeAsync(new SearchFleetVehicleViewModel.SearchFleetVehicleResult()
            {
                BadaVehicle = result,
                Plate = SearchFleetVehicleViewModel.SearchVehiclesResult.Plate,
                VIN = SearchFleetVehicleViewModel.SearchVehiclesResult.Vin
            });
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // There are three cases. A non-null result with at least one make shows the tree. A
            // non-null result with no makes shows the alert and the manual picker. A null result,
            // whether the search is still running or has failed, shows skeletons.
            if (SearchFleetVehicleViewModel.SearchVehiclesResult != null && SearchFleetVehicleViewModel.SearchVehiclesResult.Makes.Count() > 0)
            {
                builder.OpenComponent<MudContainer>(0);
                // The 76px top margin leaves room for the header paper below, which is absolutely
                // positioned and pulled up with a -100px margin.
                builder.AddAttribute(1, "Style", "max-height: 400px; overflow-y: auto; margin-top:76px");
                builder.AddAttribute(2, "ChildContent", (RenderFragment)(container =>
                {
                    container.OpenComponent<MudPaper>(3);
                    container.AddAttribute(4, "Square", true);
                    container.AddAttribute(5, "Style", "position: absolute; border-bottom: 1px solid var(--mud-palette-lines-default);margin-top:-100px");
                    container.AddAttribute(6, "Elevation", 0);
                    container.AddAttribute(7, "Class", "mx-n6 mb-n6 px-6 py-4");
                    container.AddAttribute(8, "Width", "100%");
                    container.AddAttribute(9, "ChildContent", (RenderFragment)(header =>
                    {
                        header.OpenComponent<MudText>(10);
                        header.AddAttribute(11, "Typo", Typo.body2);
                        header.AddAttribute(12, "ChildContent", (RenderFragment)(text => text.AddContent(13, "Descrizione dal parco")));
                        header.CloseComponent();
                        header.OpenComponent<MudText>(15);
                        // Shows the vehicle description returned by the fleet search, under the
                        // fixed label above it.
                        header.AddAttribute(16, "ChildContent", (RenderFragment)(text => text.AddContent(17, SearchFleetVehicleViewModel.SearchVehiclesResult.VehicleModelDesc)));
                        header.CloseComponent();
                    }));
                    container.CloseComponent();

                    container.OpenComponent<MudPaper>(19);
                    container.AddAttribute(20, "Width", "100%");
                    container.AddAttribute(21, "Outlined", true);
                    container.AddAttribute(22, "Elevation", 0);
                    container.AddAttribute(23, "ChildContent", (RenderFragment)(paper =>
                    {
                        paper.OpenComponent<MudList<object>>(24);
                        paper.AddAttribute(26, "ChildContent", (RenderFragment)(list =>
                        {
                            // Each make becomes a plain item followed by one item per model, and
                            // each model's nested list holds its versions. Only version items
                            // carry an OnClick, so only a version can be selected.
                            foreach (var make in SearchFleetVehicleViewModel.SearchVehiclesResult.Makes)
                            {
                                list.OpenComponent<MudListItem<object>>(27);
                                list.AddAttribute(28, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 17h-2v-2h2v2zm2.07-7.75l-.9.92C13.45 12.9 13 13.5 13 15h-2v-.5c0-1.1.45-2.1 1.17-2.83l1.24-1.26c.37-.36.59-.86.59-1.41 0-1.1-.9-2-2-2s-2 .9-2 2H8c0-2.21 1.79-4 4-4s4 1.79 4 4c0 .88-.36 1.68-.93 2.25z\"/>");
                                list.AddAttribute(29, "Dense", (bool?)true);
                                list.AddAttribute(30, "Text", make.Description);
                                list.CloseComponent();

                                // A make with no models renders just its own item.
                                if (make.Models != null)
                                {
                                    foreach (var model in make.Models)
                                    {
                                        list.OpenComponent<MudListItem<object>>(31);
                                        list.AddAttribute(32, "Text", model.Description);
                                        list.AddAttribute(33, "Dense", (bool?)true);
                                        list.AddAttribute(34, "NestedList", (RenderFragment)(nested =>
                                        {
                                            foreach (var version in model.Versions)
                                            {
                                                nested.OpenComponent<MudListItem<object>>(35);
                                                // C# gives each foreach iteration its own variable,
                                                // so each lambda captures the make, model and
                                                // version of its own item and passes their codes to
                                                // VehicleSelected.
                                                nested.AddAttribute(36, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => VehicleSelected(make.VehicleTypeCode, make.Code, model.Code, version.Code)));
                                                nested.AddAttribute(37, "Text", version.Description);
                                                nested.AddAttribute(38, "Dense", (bool?)true);
                                                nested.CloseComponent();
                                            }
                                        }));
                                        list.CloseComponent();
                                    }
                                }
                            }
                        }));
                        paper.CloseComponent();
                    }));
                    container.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else if (SearchFleetVehicleViewModel.SearchVehiclesResult != null)
            {
                builder.OpenComponent<MudContainer>(39);
                builder.AddAttribute(40, "Style", "max-height: 500px; overflow-y: auto");
                builder.AddAttribute(41, "ChildContent", (RenderFragment)(container =>
                {
                    container.OpenComponent<MudAlert>(42);
                    container.AddAttribute(43, "Severity", Severity.Error);
                    container.AddAttribute(44, "Class", "mb-4");
                    container.AddAttribute(45, "ChildContent", (RenderFragment)(alert =>
                    {
                        // The message echoes the Plate parameter that was searched for.
                        alert.AddContent(46, "Nessun veicolo trovato con la targa ");
                        alert.AddContent(47, Plate);
                        alert.AddContent(48, ". Procedere con la selezione manuale del veicolo.");
                    }));
                    container.CloseComponent();

                    // The manual picker's choice is routed to VehicleSelectedAlternative, which
                    // adds the search result's plate and VIN.
                    container.OpenComponent<BadaVehicleSelectionComponent>(50);
                    container.AddAttribute(51, "OnVehicleSelected", EventCallback.Factory.Create<BadaVehicleSelectionResult>(this, VehicleSelectedAlternative));
                    container.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MudContainer>(52);
                builder.AddAttribute(53, "Style", "max-height: 500px; overflow-y: auto");
                builder.AddAttribute(54, "ChildContent", (RenderFragment)(container =>
                {
                    // Two placeholders, one short and one tall, fill the space until a result
                    // arrives.
                    container.OpenComponent<MudSkeleton>(55);
                    container.AddAttribute(56, "Height", "40px");
                    container.AddAttribute(57, "Width", "100%");
                    container.CloseComponent();
                    container.OpenComponent<MudSkeleton>(59);
                    container.AddAttribute(60, "Height", "200px");
                    container.AddAttribute(61, "Width", "100%");
                    container.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }
    }
}
