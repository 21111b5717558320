/*
 * A Blazor page that shows one dossier and lets the user edit it, with the render tree built by
 * hand in C#. Each time the route parameter is set, the page loads the detail into the injected
 * dossier view model. Every field then reads from and writes back to that view model's
 * DossierDetail through Value and ValueChanged pairs. A plate search opens a fleet dialog and
 * copies the returned vehicle and defleet data into the same object, reading part of it from the
 * shared fleet search view model. The send and delete buttons call the view model, report the
 * outcome in a snackbar, and go back to the home route when the call succeeds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using sellavan.Client.Components;
using sellavan.Client.ViewModels;
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace sellavan.Client.Pages
{
    /// <summary>
    /// Only authenticated users can reach this page. DossierId comes from the route segment as a
    /// string and is passed unchanged to the view model.
    /// </summary>
    [Authorize]
    [Route("/dossierforlocation/{DossierId}")]
    public class DossierForLocation : ComponentBase
    {
        /// <summary>
        /// Holds DossierDetail, which every render and handler reads. The page keeps no copy of its
        /// own, so edits made through the fields change the view model's object directly.
        /// </summary>
        [Inject]
        private IDossierForLocationViewModel DossierForLocationViewModel { get; set; }
        /// <summary>
        /// Two members are used: Initialize, awaited once on start, and SearchVehiclesResult, read
        /// after the fleet dialog closes to fill the defleet fields.
        /// </summary>
        [Inject]
        private ISearchFleetVehicleViewModel SearchFleetVehicleViewModel { get; set; }
        /// <summary>
        /// Every user-facing message goes through this: warnings for a missing plate or photos,
        /// errors returned by the view model, and success notices.
        /// </summary>
        [Inject]
        private ISnackbar Snackbar { get; set; }
        /// <summary>
        /// Opens the fleet search dialog in SearchFleetVehicle and awaits its result there.
        /// </summary>
        [Inject]
        private IDialogService DialogService { get; set; }
        /// <summary>
        /// Used only after a send or delete succeeds, to leave the page for the home route.
        /// </summary>
        [Inject]
        private NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Blazor sets this before each OnParametersSetAsync call, which loads the detail with it.
        /// A new value while the page stays open causes a fresh load.
        /// </summary>
        [Parameter]
        public string DossierId { get; set; }        

        /// <summary>
        /// One-shot override for the photo check in SendToSupervisor. The first send without
        /// attachments only warns and sets this flag, so a second click goes through. Moving to
        /// another DossierId sets it back to false.
        /// </summary>
        private bool CanSendWithoutAttachements = false;

        /// <summary>
        /// Looks up the typed plate in the fleet through a dialog. If a vehicle is chosen, the
        /// dossier's vehicle and defleet fields are filled from it. If the dialog returns no data,
        /// the chosen vehicle and VIN are cleared and the not-found flag is raised.
        /// </summary>
        private async Task SearchFleetVehicle()
        {
            // Clear the flag first so an earlier miss does not stay visible while a new search
            // runs.
            DossierForLocationViewModel.VehicleNotFound = false;

            // Reads through DossierDetail.DossierVehicle, so the detail must already be loaded.
            // The search button that calls this method is rendered only when DossierDetail is not
            // null.
            var plate = DossierForLocationViewModel.DossierDetail.DossierVehicle.Plate;
            // A blank or whitespace plate stops here with a warning, and the dialog is never
            // opened.
            if (string.IsNullOrWhiteSpace(plate))
            {
                // Nothing else changes in this branch. VehicleNotFound stays false from the reset
                // above, and the previously chosen vehicle and VIN stay as they were.
                Snackbar.Add("Inserire la targa.", Severity.Warning);
            }
            else
            {
                // Limits the dialog width to MudBlazor's medium size. The other dialog options
                // keep their defaults.
                var options = new DialogOptions { MaxWidth = MaxWidth.Medium };
                // The current VIN is passed along with the plate, whether or not it is empty. If a
                // vehicle is chosen, the VIN from the result replaces it below.
                var vin = DossierForLocationViewModel.DossierDetail.DossierVehicle.VinNumber;

                // The keys must match the dialog's parameter names exactly. An unmatched name is
                // not bound to the dialog.
                var parameters = new DialogParameters()
                {
                    { "Plate", plate },
                    { "VIN", vin }
                };

                // Show returns a dialog reference whose Result task completes when the dialog
                // closes. Awaiting it suspends this handler, with the page still live, until the
                // user picks or dismisses.
                var dialogResult = await DialogService.Show<SearchFleetVehicleDialogComponent>("Ricerca nel parco auto", parameters, options).Result;

                // Null data means the dialog closed without a result, for example when it was
                // cancelled. That case goes to the not-found branch below.
                if (dialogResult.Data != null)
                {
                    // The "as" cast yields null if Data is of another type. The next line then
                    // throws on result.BadaVehicle.
                    var result = (dialogResult.Data as sellavan.Client.ViewModels.SearchFleetVehicleViewModel.SearchFleetVehicleResult);

                    // Hands the chosen vehicle to the view model. The same setter is called with
                    // null in the not-found branch and with the callback value in
                    // OnVehicleSelected.
                    DossierForLocationViewModel.SetBadaVehicle(result.BadaVehicle);
                    // Overwrites the VIN that was passed into the dialog with the one the dialog
                    // returned, so the field shows the VIN of the chosen vehicle.
                    DossierForLocationViewModel.DossierDetail.DossierVehicle.VinNumber = result.VIN;

                    // These values are read from the injected SearchFleetVehicleViewModel's
                    // SearchVehiclesResult, not from the dialog result. They reflect whatever that
                    // instance holds when the dialog closes.
                    DossierForLocationViewModel.DossierDetail.DossierVehicle.RegistrationDate = SearchFleetVehicleViewModel.SearchVehiclesResult.RegistrationDate;
                    // Each defleet field is assigned unconditionally. An empty or null value in
                    // the search result replaces whatever the dossier held before.
                    DossierForLocationViewModel.DossierDetail.DefleetDataInfo.DefleetInfo = SearchFleetVehicleViewModel.SearchVehiclesResult.DefleetInfo;
                    DossierForLocationViewModel.DossierDetail.DefleetDataInfo.CarGroup = SearchFleetVehicleViewModel.SearchVehiclesResult.CarGroup;
                    DossierForLocationViewModel.DossierDetail.DefleetDataInfo.ContractDuration = SearchFleetVehicleViewModel.SearchVehiclesResult.ContractDuration;
                    DossierForLocationViewModel.DossierDetail.DefleetDataInfo.ContractID = SearchFleetVehicleViewModel.SearchVehiclesResult.ContractID;
                    // This feeds the read-only "KM sistema" field. The user-entered "KM effettivi"
                    // lives on DossierVehicle.Km and is not touched by the lookup.
                    DossierForLocationViewModel.DossierDetail.DefleetDataInfo.Km = SearchFleetVehicleViewModel.SearchVehiclesResult.Km;
                    // SaleType and DefleetInfo have no input fields. They are shown only as text
                    // inside the "Info defleet" field further down.
                    DossierForLocationViewModel.DossierDetail.DefleetDataInfo.SaleType = SearchFleetVehicleViewModel.SearchVehiclesResult.SaleType;
                    // Feeds the read-only ModelDesc field, which has no other source on this page.
                    DossierForLocationViewModel.DossierDetail.DefleetDataInfo.VehicleModelDesc = SearchFleetVehicleViewModel.SearchVehiclesResult.VehicleModelDesc;
                    DossierForLocationViewModel.DossierDetail.DossierVehicle.RegistrationDate = SearchFleetVehicleViewModel.SearchVehiclesResult.RegistrationDate;

                    // The codes must match the "Sottotipo Car/Van" select options below: 0 Non
                    // definito, 1 Car, 3 Van. The match is exact and case-sensitive, so "car" or
                    // "VAN" fall to 0.
                    switch (SearchFleetVehicleViewModel.SearchVehiclesResult.CarClass)
                    {
                        // Example: a CarClass of "Car" gives SubType 1, and the select then shows
                        // the "Car" option.
                        case "Car":
                            DossierForLocationViewModel.DossierDetail.DossierVehicle.SubType = 1;
                            break;
                        case "Van":
                            // Code 3, not 2, is the Van value, because the select item for Van
                            // also uses 3.
                            DossierForLocationViewModel.DossierDetail.DossierVehicle.SubType = 3;
                            break;
                        // A null CarClass also lands here, because a null string matches no case
                        // label in a switch statement.
                        default:
                            DossierForLocationViewModel.DossierDetail.DossierVehicle.SubType = 0;
                            break;
                    }
                }
                else
                {
                    // Clearing the VIN as well keeps it from pointing at a vehicle that is no
                    // longer selected.
                    DossierForLocationViewModel.VehicleNotFound = true;
                    // Drops any vehicle chosen in an earlier search, so a failed lookup does not
                    // leave the old vehicle attached to the dossier.
                    DossierForLocationViewModel.SetBadaVehicle(null);
                    // Set to an empty string rather than null, so the VIN field is blank after a
                    // miss.
                    DossierForLocationViewModel.DossierDetail.DossierVehicle.VinNumber = "";
                }
            }
        }

        /// <summary>
        /// Callback for a vehicle chosen elsewhere. It replaces the stored vehicle and clears the
        /// not-found flag. StateHasChanged is called explicitly so the page re-renders.
        /// </summary>
        private void OnVehicleSelected(BadaVehicleSelectionResult result)
        {
            // The selection result is passed to the view model unchanged. The page does not
            // inspect it.
            DossierForLocationViewModel.SetBadaVehicle(result);
            // Clears a not-found state left by an earlier plate search now that a vehicle has been
            // picked.
            DossierForLocationViewModel.VehicleNotFound = false;

            // Both changes are made before the render is requested, so one re-render shows them
            // together.
            StateHasChanged();
        }

        /// <summary>
        /// Maps the nullable IsOnRent onto the int values of the "OnRent/IDLE" select. null is 0
        /// (the disabled "Seleziona..." placeholder), true is 1 (OnRent) and false is 2 (IDLE).
        /// </summary>
        public int IsOnRent
        {
            // Example: IsOnRent false returns 2, which selects the "IDLE" option in the select.
            get
            {
                // 0 selects the disabled "Seleziona..." placeholder, so a dossier with no on-rent
                // state shows the prompt.
                if (DossierForLocationViewModel.DossierDetail.DossierInfo.IsOnRent == null)
                    return 0;
                // A nullable bool compared with true is true only for a value of true. false and
                // null both fail this test.
                if (DossierForLocationViewModel.DossierDetail.DossierInfo.IsOnRent == true)
                    return 1;
                // Reached only when IsOnRent holds false, because null and true have already
                // returned.
                return 2;
            }
            // Only 0 and 1 are treated specially. Any other value, including 2 or a negative
            // number, stores false.
            set
            {
                // The 0 case keeps the round trip exact: reading back after setting 0 gives null
                // and then 0 again.
                if (value == 0)
                {
                    // Stored as null, not false, so a 0 from the select does not become an IDLE
                    // choice.
                    DossierForLocationViewModel.DossierDetail.DossierInfo.IsOnRent = null;
                    return;
                }

                // Example: picking "OnRent" sends 1, which stores true. The getter then returns 1
                // and the select stays on OnRent.
                if (value == 1)
                {
                    DossierForLocationViewModel.DossierDetail.DossierInfo.IsOnRent = true;
                    return;
                }

                // Example: picking "IDLE" sends 2, which stores false. Reading back gives 2, so
                // the select keeps the choice.
                DossierForLocationViewModel.DossierDetail.DossierInfo.IsOnRent = false;
            }
        }

        /// <summary>
        /// Sends the dossier to the supervisor after a photo check. The attachment count is fetched
        /// from the view model on every click, so photos added since the last click are counted.
        /// </summary>
        private async Task SendToSupervisor()
        {
            // Uses DossierInfo.Id, the same Id given to the attachments component below. An
            // exception from this call ends the handler before any message is shown.
            var attachmentsCount = await DossierForLocationViewModel.GetDossierAttachmentsCount(DossierForLocationViewModel.DossierDetail.DossierInfo.Id);
            // A count of zero or below blocks only the first attempt. The warning is shown and the
            // flag is set, so the next click skips this check.
            if (attachmentsCount <= 0 && !CanSendWithoutAttachements)
            {
                // Warns that vehicle photos are missing. Nothing has been sent at this point.
                Snackbar.Add("Inserire le foto del veicolo.", Severity.Warning);
                // The flag stays set until OnParametersSetAsync resets it. Later clicks on the
                // same dossier skip this check even if every photo is then removed.
                CanSendWithoutAttachements = true;
                // Returning here skips SendDossierToSupervisor. Example: zero photos means the
                // first click only warns and the second click sends.
                return;
            }

            // An empty or whitespace string means success. Any other text is shown as the error,
            // and the user stays on the page.
            var error = await DossierForLocationViewModel.SendDossierToSupervisor();
            // A null error string also counts as success, because IsNullOrWhiteSpace is true for
            // null.
            if (!string.IsNullOrWhiteSpace(error))
            {
                // On failure the override flag is left as it was, so a retry after a photo warning
                // does not warn again.
                Snackbar.Add(error, Severity.Error);
            }
            else
            {
                // Shown before navigation. The snackbar comes from an injected service, so the
                // message outlives this page.
                Snackbar.Add("Pratica inviata correttamente", Severity.Success);
                // Leave the dossier and go back to the home route once it has been sent.
                NavigationManager.NavigateTo("/", false, false);
            }
        }

        /// <summary>
        /// Deletes the dossier. Only a non-null result with non-blank Result text counts as a
        /// failure. A null result is reported as a successful deletion and also navigates home.
        /// </summary>
        private async Task DeleteDossier()
        {
            // The result may be null. The check below treats that the same as an empty Result.
            var result = await DossierForLocationViewModel.DeleteDossier();
            // Example: a result whose Result is "" or only spaces takes the success branch, the
            // same as a null result.
            if (result != null && !string.IsNullOrWhiteSpace(result.Result))
            {
                // The error text from the result is shown as is, and the page stays open with the
                // dossier still loaded.
                Snackbar.Add(result.Result, Severity.Error);
            }
            else
            {
                // Confirms the deletion, then leaves the page, whose dossier no longer exists.
                Snackbar.Add("Pratica eliminata correttamente.", Severity.Success);
                // forceLoad is false, so navigation stays inside the running app without a full
                // page reload. replace is false, so a new history entry is added.
                NavigationManager.NavigateTo("/", false, false);
            }
        }

        /// <summary>
        /// Runs once per component instance, before the first OnParametersSetAsync, so the fleet
        /// search view model is ready before any lookup.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // If this call yields, Blazor may render before it completes. The render tree copes
            // with that through its null check on DossierDetail.
            await SearchFleetVehicleViewModel.Initialize();
        }

        /// <summary>
        /// Runs again whenever the route parameter changes. Moving to another DossierId while on
        /// this page reloads the detail and resets the not-found flag and the photo override for
        /// the new dossier.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            // The raw route string is passed on. Both resets below run only after this await
            // finishes, so a failed load leaves the old flag values in place.
            await DossierForLocationViewModel.RetrieveDossierDetailAsync(DossierId);
            // A not-found state from the previous dossier's search must not carry over to the
            // newly loaded one.
            DossierForLocationViewModel.VehicleNotFound = false;
            // Gives each dossier its own photo warning. Without this reset, a warning acknowledged
            // on one dossier would let another be sent without photos.
            CanSendWithoutAttachements = false;
        }

        private async Task OnCheckFields()
        {
            var plate = DossierForLocationViewModel.DossierDetail.DossierVehicle.Plate;
        }

        /// <summary>
        /// Builds the page by hand. The sequence numbers are fixed literals so the diff between
        /// renders can match frames. Keep each number unique within its builder and do not compute
        /// them at runtime.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The breadcrumb trail comes from the _items field, a fixed list built once per
            // component instance.
            builder.OpenComponent<MudBreadcrumbs>(0);
            builder.AddAttribute(1, "Class", "px-0");
            builder.AddAttribute(2, "Items", _items);
            builder.CloseComponent();

            // The page title is rendered whether or not the detail has loaded, so it appears above
            // the skeletons as well.
            builder.OpenComponent<MudText>(4);
            builder.AddAttribute(5, "Typo", Typo.h4);
            builder.AddAttribute(6, "Class", "mb-6");
            // The lambda is cast to RenderFragment because AddAttribute takes the value as an
            // object. Without the cast, the lambda has no delegate type and does not compile.
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(title => title.AddContent(8, "Pratica dettaglio")));
            builder.CloseComponent();

            // While DossierDetail is null, for example before the first load completes, only two
            // skeleton placeholders are drawn. All field access below assumes it is set.
            if (DossierForLocationViewModel.DossierDetail != null)
            {
                // Outlined with zero elevation, so the card draws a border instead of a shadow.
                builder.OpenComponent<MudCard>(9);
                builder.AddAttribute(10, "Outlined", true);
                builder.AddAttribute(11, "Elevation", 0);
                builder.AddAttribute(12, "Class", "mb-6");
                // Each nested RenderFragment receives its own builder. The literal sequence
                // numbers inside it still follow the same page-wide numbering.
                builder.AddAttribute(13, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<MudCardContent>(14);
                    card.AddAttribute(15, "ChildContent", (RenderFragment)(cardContent =>
                    {
                        // MudGrid lays out the MudItem children below in a responsive grid. Their
                        // xs, sm, md and lg values set the share of the row each one takes at each
                        // breakpoint.
                        cardContent.OpenComponent<MudGrid>(16);
                        cardContent.AddAttribute(17, "ChildContent", (RenderFragment)(grid =>
                        {
                            // xs 12 and sm 6 give a full row on extra-small screens and half a row
                            // from the small breakpoint up.
                            grid.OpenComponent<MudItem>(18);
                            grid.AddAttribute(19, "xs", 12);
                            grid.AddAttribute(20, "sm", 6);
                            grid.AddAttribute(21, "Class", "py-2");
                            grid.AddAttribute(22, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenComponent<MudText>(23);
                                item.AddAttribute(24, "Typo", Typo.body2);
                                item.AddAttribute(25, "ChildContent", (RenderFragment)(text => text.AddContent(26, "Numero pratica:")));
                                item.CloseComponent();
                                item.OpenComponent<MudText>(28);
                                // Shows the dossier number as plain text. It cannot be edited on
                                // this page.
                                item.AddAttribute(29, "ChildContent", (RenderFragment)(text => text.AddContent(30, DossierForLocationViewModel.DossierDetail.DossierInfo.DossierNumber)));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            grid.OpenComponent<MudItem>(32);
                            grid.AddAttribute(33, "xs", 12);
                            grid.AddAttribute(34, "sm", 6);
                            grid.AddAttribute(35, "Class", "py-2");
                            grid.AddAttribute(36, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenComponent<MudText>(37);
                                item.AddAttribute(38, "Typo", Typo.body2);
                                item.AddAttribute(39, "ChildContent", (RenderFragment)(text => text.AddContent(40, "Data creazione:")));
                                item.CloseComponent();
                                item.OpenComponent<MudText>(42);
                                // The creation date is shown as read-only text next to the dossier
                                // number.
                                item.AddAttribute(43, "ChildContent", (RenderFragment)(text => text.AddContent(44, DossierForLocationViewModel.DossierDetail.DossierInfo.CreationDate)));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            grid.OpenComponent<MudItem>(46);
                            grid.AddAttribute(47, "xs", 12);
                            grid.AddAttribute(48, "sm", 6);
                            grid.AddAttribute(49, "Class", "py-2");
                            grid.AddAttribute(50, "ChildContent", (RenderFragment)(item =>
                            {
                                // A flex row puts the plate field and the search button side by
                                // side. The field grows into the free space through flex-1, and
                                // the button keeps its natural width through flex-none.
                                item.OpenElement(51, "div");
                                item.AddAttribute(52, "class", "d-flex flex-grow-1 gap-4");
                                item.OpenElement(53, "div");
                                item.AddAttribute(54, "class", "flex-1");
                                // The plate is the only text field in the grid that feeds an
                                // action. SearchFleetVehicle reads the value this field last
                                // wrote.
                                item.OpenComponent<MudTextField<string>>(55);
                                item.AddAttribute(56, "Class", "uppercase");
                                item.AddAttribute(57, "Label", "Targa");
                                item.AddAttribute(58, "Margin", Margin.Dense);
                                item.AddAttribute(59, "Variant", Variant.Outlined);
                                item.AddAttribute(60, "Required", true);
                                // Two-way binding by hand: Value supplies the current plate and
                                // ValueChanged writes edits back into the dossier model.
                                item.AddAttribute(61, "Value", DossierForLocationViewModel.DossierDetail.DossierVehicle.Plate);
                                item.AddAttribute(62, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DossierForLocationViewModel.DossierDetail.DossierVehicle.Plate = value));
                                item.CloseComponent();
                                item.CloseElement();
                                item.OpenElement(64, "div");
                                item.AddAttribute(65, "class", "flex-none");
                                item.OpenComponent<MudIconButton>(66);
                                item.AddAttribute(67, "DropShadow", false);
                                // The icon is given as raw SVG path markup, which MudBlazor
                                // renders inside the button.
                                item.AddAttribute(68, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>");
                                item.AddAttribute(69, "Variant", Variant.Filled);
                                item.AddAttribute(70, "Color", Color.Primary);
                                // The small top margin lines the button up with the dense outlined
                                // text field beside it.
                                item.AddAttribute(71, "Style", "margin-top: 4px;");
                                // The search button is the only trigger for the fleet lookup.
                                // Typing a plate alone does not search.
                                item.AddAttribute(72, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SearchFleetVehicle));
                                item.CloseComponent();
                                item.CloseElement();
                                item.CloseElement();
                            }));
                            grid.CloseComponent();

                            grid.OpenComponent<MudItem>(74);
                            grid.AddAttribute(75, "xs", 12);
                            grid.AddAttribute(76, "sm", 6);
                            grid.AddAttribute(77, "Class", "py-2");
                            grid.AddAttribute(78, "ChildContent", (RenderFragment)(item =>
                            {
                                // Shows the model description that the fleet lookup copies into
                                // DefleetDataInfo.
                                item.OpenComponent<MudTextField<string>>(79);
                                item.AddAttribute(80, "Label", "ModelDesc");
                                item.AddAttribute(81, "Margin", Margin.Dense);
                                // Read-only fields still carry a ValueChanged handler, but their
                                // values come from the fleet lookup in SearchFleetVehicle.
                                item.AddAttribute(82, "ReadOnly", true);
                                item.AddAttribute(83, "Variant", Variant.Outlined);
                                item.AddAttribute(84, "Value", DossierForLocationViewModel.DossierDetail.DefleetDataInfo.VehicleModelDesc);
                                item.AddAttribute(85, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DossierForLocationViewModel.DossierDetail.DefleetDataInfo.VehicleModelDesc = value));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            // The history panel is shown only once the dossier has been sent to
                            // the supervisor.
                            if (DossierForLocationViewModel.DossierDetail.DossierInfo.IsSendedToSupervisor)
                            {
                                // Spans the full row so the history component gets the whole card
                                // width.
                                grid.OpenComponent<MudItem>(86);
                                grid.AddAttribute(87, "xs", 12);
                                grid.AddAttribute(88, "ChildContent", (RenderFragment)(item =>
                                {
                                    item.OpenComponent<DossierHistoryInfoComponent>(89);
                                    // The history component receives the numeric dossier Id from
                                    // the loaded detail, not the route string.
                                    item.AddAttribute(90, "DossierId", DossierForLocationViewModel.DossierDetail.DossierInfo.Id);
                                    item.CloseComponent();
                                }));
                                grid.CloseComponent();
                            }

                            // pa-0 removes the padding around this grid item, so the divider sets
                            // the spacing through its own my-4 margin.
                            grid.OpenComponent<MudItem>(91);
                            grid.AddAttribute(92, "xs", 12);
                            grid.AddAttribute(93, "Class", "pa-0");
                            grid.AddAttribute(94, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenComponent<MudDivider>(95);
                                item.AddAttribute(96, "DividerType", DividerType.Middle);
                                item.AddAttribute(97, "Class", "my-4");
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            // md 3 makes the brand and model fields a quarter row each from the
                            // medium breakpoint up, sharing a row with the half-width version
                            // field.
                            grid.OpenComponent<MudItem>(99);
                            grid.AddAttribute(100, "xs", 12);
                            grid.AddAttribute(101, "sm", 6);
                            grid.AddAttribute(102, "md", 3);
                            grid.AddAttribute(103, "Class", "py-2");
                            grid.AddAttribute(104, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenComponent<MudTextField<string>>(105);
                                item.AddAttribute(106, "Label", "Marca");
                                item.AddAttribute(107, "Margin", Margin.Dense);
                                item.AddAttribute(108, "Variant", Variant.Outlined);
                                item.AddAttribute(109, "Required", true);
                                item.AddAttribute(110, "ReadOnly", true);
                                // Marked Required and ReadOnly together. The user cannot type
                                // here, so the value has to come from the model rather than from
                                // input.
                                item.AddAttribute(111, "Value", DossierForLocationViewModel.DossierDetail.DossierVehicle.MakeDes);
                                item.AddAttribute(112, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DossierForLocationViewModel.DossierDetail.DossierVehicle.MakeDes = value));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            grid.OpenComponent<MudItem>(114);
                            grid.AddAttribute(115, "xs", 12);
                            grid.AddAttribute(116, "sm", 6);
                            grid.AddAttribute(117, "md", 3);
                            grid.AddAttribute(118, "Class", "py-2");
                            grid.AddAttribute(119, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenComponent<MudTextField<string>>(120);
                                item.AddAttribute(121, "Label", "Modello");
                                item.AddAttribute(122, "Margin", Margin.Dense);
                                item.AddAttribute(123, "Variant", Variant.Outlined);
                                item.AddAttribute(124, "Required", true);
                                item.AddAttribute(125, "ReadOnly", true);
                                // Same pattern as the brand field, bound to
                                // DossierVehicle.ModelDes.
                                item.AddAttribute(126, "Value", DossierForLocationViewModel.DossierDetail.DossierVehicle.ModelDes);
                                item.AddAttribute(127, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DossierForLocationViewModel.DossierDetail.DossierVehicle.ModelDes = value));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            grid.OpenComponent<MudItem>(129);
                            grid.AddAttribute(130, "xs", 12);
                            grid.AddAttribute(131, "sm", 12);
                            // Version takes a full row on small screens and half a row from medium
                            // up.
                            grid.AddAttribute(132, "md", 6);
                            grid.AddAttribute(133, "Class", "py-2");
                            grid.AddAttribute(134, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenComponent<MudTextField<string>>(135);
                                item.AddAttribute(136, "Label", "Versione");
                                item.AddAttribute(137, "Margin", Margin.Dense);
                                item.AddAttribute(138, "Variant", Variant.Outlined);
                                item.AddAttribute(139, "Required", true);
                                item.AddAttribute(140, "ReadOnly", true);
                                item.AddAttribute(141, "Value", DossierForLocationViewModel.DossierDetail.DossierVehicle.VersionDes);
                                item.AddAttribute(142, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DossierForLocationViewModel.DossierDetail.DossierVehicle.VersionDes = value));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            grid.OpenComponent<MudItem>(144);
                            grid.AddAttribute(145, "xs", 12);
                            grid.AddAttribute(146, "sm", 6);
                            grid.AddAttribute(147, "lg", 3);
                            grid.AddAttribute(148, "Class", "py-2");
                            grid.AddAttribute(149, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenComponent<MudTextField<string>>(150);
                                item.AddAttribute(151, "Label", "Telaio (VIN)");
                                item.AddAttribute(152, "Margin", Margin.Dense);
                                item.AddAttribute(153, "Variant", Variant.Outlined);
                                // Unlike most vehicle fields, the VIN can be typed by hand. A
                                // fleet search overwrites it on a hit and clears it on a miss.
                                item.AddAttribute(154, "Value", DossierForLocationViewModel.DossierDetail.DossierVehicle.VinNumber);
                                item.AddAttribute(155, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DossierForLocationViewModel.DossierDetail.DossierVehicle.VinNumber = value));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            grid.OpenComponent<MudItem>(157);
                            grid.AddAttribute(158, "xs", 6);
                            grid.AddAttribute(159, "sm", 6);
                            grid.AddAttribute(160, "lg", 3);
                            grid.AddAttribute(161, "Class", "py-2");
                            grid.AddAttribute(162, "ChildContent", (RenderFragment)(item =>
                            {
                                // MudDatePicker works with a nullable DateTime, so an unset
                                // registration date shows as an empty field.
                                item.OpenComponent<MudDatePicker>(163);
                                item.AddAttribute(164, "Label", "Immatricolazione");
                                item.AddAttribute(165, "Margin", Margin.Dense);
                                // Dates are shown as day, month and year, separated by slashes.
                                item.AddAttribute(166, "DateFormat", "dd/MM/yyyy");
                                item.AddAttribute(167, "Variant", Variant.Outlined);
                                // With the dialog variant, the calendar opens as a modal instead
                                // of an inline dropdown.
                                item.AddAttribute(168, "PickerVariant", PickerVariant.Dialog);
                                // The same RegistrationDate is written by SearchFleetVehicle, so a
                                // later search replaces a date picked here.
                                item.AddAttribute(169, "Date", DossierForLocationViewModel.DossierDetail.DossierVehicle.RegistrationDate);
                                item.AddAttribute(170, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, value => DossierForLocationViewModel.DossierDetail.DossierVehicle.RegistrationDate = value));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            grid.OpenComponent<MudItem>(172);
                            grid.AddAttribute(173, "xs", 6);
                            grid.AddAttribute(174, "sm", 6);
                            grid.AddAttribute(175, "lg", 3);
                            grid.AddAttribute(176, "Class", "py-2");
                            grid.AddAttribute(177, "ChildContent", (RenderFragment)(item =>
                            {
                                // Int-typed fields bind DefleetDataInfo.Km and DossierVehicle.Km.
                                // "KM sistema" is read-only from the lookup, while "KM effettivi"
                                // is entered by the user.
                                item.OpenComponent<MudTextField<int>>(178);
                                item.AddAttribute(179, "Label", "KM sistema");
                                item.AddAttribute(180, "Margin", Margin.Dense);
                                item.AddAttribute(181, "Variant", Variant.Outlined);
                                item.AddAttribute(182, "ReadOnly", true);
                                // Shows the fleet kilometres copied in by the search. ReadOnly
                                // keeps the user from changing them.
                                item.AddAttribute(183, "Value", DossierForLocationViewModel.DossierDetail.DefleetDataInfo.Km);
                                item.AddAttribute(184, "ValueChanged", EventCallback.Factory.Create<int>(this, value => DossierForLocationViewModel.DossierDetail.DefleetDataInfo.Km = value));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            grid.OpenComponent<MudItem>(186);
                            grid.AddAttribute(187, "xs", 12);
                            grid.AddAttribute(188, "sm", 6);
                            grid.AddAttribute(189, "lg", 3);
                            grid.AddAttribute(190, "Class", "py-2");
                            grid.AddAttribute(191, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenComponent<MudTextField<int>>(192);
                                item.AddAttribute(193, "Label", "KM effettivi");
                                item.AddAttribute(194, "Margin", Margin.Dense);
                                item.AddAttribute(195, "Variant", Variant.Outlined);
                                item.AddAttribute(196, "Required", true);
                                // The kilometres actually driven are entered by the user and
                                // stored on the dossier's vehicle, separate from the fleet figure.
                                item.AddAttribute(197, "Value", DossierForLocationViewModel.DossierDetail.DossierVehicle.Km);
                                item.AddAttribute(198, "ValueChanged", EventCallback.Factory.Create<int>(this, value => DossierForLocationViewModel.DossierDetail.DossierVehicle.Km = value));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            grid.OpenComponent<MudItem>(200);
                            grid.AddAttribute(201, "xs", 12);
                            grid.AddAttribute(202, "sm", 4);
                            grid.AddAttribute(203, "lg", 3);
                            grid.AddAttribute(204, "Class", "py-2");
                            grid.AddAttribute(205, "ChildContent", (RenderFragment)(item =>
                            {
                                // The select's value type is int, matching the SubType codes
                                // written by the fleet search switch.
                                item.OpenComponent<MudSelect<int>>(206);
                                item.AddAttribute(207, "Label", "Sottotipo Car/Van");
                                item.AddAttribute(208, "Margin", Margin.Dense);
                                item.AddAttribute(209, "Variant", Variant.Outlined);
                                item.AddAttribute(211, "Required", true);
                                // The options must stay in step with the CarClass switch in
                                // SearchFleetVehicle, which only produces 0, 1 or 3.
                                item.AddAttribute(212, "Value", DossierForLocationViewModel.DossierDetail.DossierVehicle.SubType);
                                item.AddAttribute(213, "ValueChanged", EventCallback.Factory.Create<int>(this, value => DossierForLocationViewModel.DossierDetail.DossierVehicle.SubType = value));
                                item.AddAttribute(214, "ChildContent", (RenderFragment)(select =>
                                {
                                    select.OpenComponent<MudSelectItem<int>>(215);
                                    // Unlike the placeholders in the other selects, "Non definito"
                                    // is not disabled, so the user can choose it.
                                    select.AddAttribute(216, "Value", 0);
                                    select.AddAttribute(217, "ChildContent", (RenderFragment)(option => option.AddContent(218, "Non definito")));
                                    select.CloseComponent();
                                    select.OpenComponent<MudSelectItem<int>>(220);
                                    select.AddAttribute(221, "Value", 1);
                                    select.AddAttribute(222, "ChildContent", (RenderFragment)(option => option.AddContent(223, "Car")));
                                    select.CloseComponent();
                                    select.OpenComponent<MudSelectItem<int>>(225);
                                    select.AddAttribute(226, "Value", 3);
                                    select.AddAttribute(227, "ChildContent", (RenderFragment)(option => option.AddContent(228, "Van")));
                                    select.CloseComponent();
                                }));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            grid.OpenComponent<MudItem>(230);
                            grid.AddAttribute(231, "xs", 12);
                            grid.AddAttribute(232, "sm", 4);
                            grid.AddAttribute(233, "lg", 3);
                            grid.AddAttribute(234, "Class", "py-2");
                            grid.AddAttribute(235, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenComponent<MudSelect<int>>(236);
                                // The dossier type is entered only here. Nothing else on this page
                                // writes DossierType.
                                item.AddAttribute(237, "Label", "Tipo pratica");
                                item.AddAttribute(238, "Margin", Margin.Dense);
                                item.AddAttribute(239, "Variant", Variant.Outlined);
                                item.AddAttribute(241, "Required", true);
                                // The DossierType codes are not contiguous: 1, 2, 7, 8, 3, 10,
                                // listed in display order. Value 0 is a disabled placeholder, so
                                // it cannot be picked again once another type is chosen.
                                item.AddAttribute(242, "Value", DossierForLocationViewModel.DossierDetail.DossierInfo.DossierType);
                                item.AddAttribute(243, "ValueChanged", EventCallback.Factory.Create<int>(this, value => DossierForLocationViewModel.DossierDetail.DossierInfo.DossierType = value));
                                item.AddAttribute(244, "ChildContent", (RenderFragment)(select =>
                                {
                                    select.OpenComponent<MudSelectItem<int>>(245);
                                    // A freshly loaded dossier with DossierType 0 shows this
                                    // disabled "Seleziona..." entry until a real type is picked.
                                    select.AddAttribute(246, "Value", 0);
                                    select.AddAttribute(247, "Disabled", true);
                                    select.AddAttribute(248, "selected", true);
                                    select.AddAttribute(249, "ChildContent", (RenderFragment)(option => option.AddContent(250, "Seleziona... ")));
                                    select.CloseComponent();
                                    select.OpenComponent<MudSelectItem<int>>(252);
                                    select.AddAttribute(253, "Value", 1);
                                    select.AddAttribute(254, "ChildContent", (RenderFragment)(option => option.AddContent(255, "Carrozzeria")));
                                    select.CloseComponent();
                                    select.OpenComponent<MudSelectItem<int>>(257);
                                    select.AddAttribute(258, "Value", 2);
                                    select.AddAttribute(259, "ChildContent", (RenderFragment)(option => option.AddContent(260, "Meccanica")));
                                    select.CloseComponent();
                                    // Cristalli uses code 7 and comes right after Meccanica with
                                    // code 2. The list follows display order, not code order.
                                    select.OpenComponent<MudSelectItem<int>>(262);
                                    select.AddAttribute(263, "Value", 7);
                                    select.AddAttribute(264, "ChildContent", (RenderFragment)(option => option.AddContent(265, "Cristalli")));
                                    select.CloseComponent();
                                    select.OpenComponent<MudSelectItem<int>>(267);
                                    select.AddAttribute(268, "Value", 8);
                                    select.AddAttribute(269, "ChildContent", (RenderFragment)(option => option.AddContent(270, "Trasporto")));
                                    select.CloseComponent();
                                    select.OpenComponent<MudSelectItem<int>>(272);
                                    select.AddAttribute(273, "Value", 3);
                                    select.AddAttribute(274, "ChildContent", (RenderFragment)(option => option.AddContent(275, "Gomme")));
                                    select.CloseComponent();
                                    // Garanzia uses code 10, the largest value in this list.
                                    select.OpenComponent<MudSelectItem<int>>(277);
                                    select.AddAttribute(278, "Value", 10);
                                    select.AddAttribute(279, "ChildContent", (RenderFragment)(option => option.AddContent(280, "Garanzia")));
                                    select.CloseComponent();
                                }));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            grid.OpenComponent<MudItem>(282);
                            grid.AddAttribute(283, "xs", 12);
                            grid.AddAttribute(284, "sm", 4);
                            grid.AddAttribute(285, "lg", 3);
                            grid.AddAttribute(286, "Class", "py-2");
                            grid.AddAttribute(287, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenComponent<MudTextField<string>>(288);
                                // Car group comes from the fleet lookup and cannot be changed by
                                // hand.
                                item.AddAttribute(289, "Label", "CarGroup");
                                item.AddAttribute(290, "Margin", Margin.Dense);
                                item.AddAttribute(291, "Variant", Variant.Outlined);
                                item.AddAttribute(292, "ReadOnly", true);
                                item.AddAttribute(293, "Value", DossierForLocationViewModel.DossierDetail.DefleetDataInfo.CarGroup);
                                item.AddAttribute(294, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DossierForLocationViewModel.DossierDetail.DefleetDataInfo.CarGroup = value));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            grid.OpenComponent<MudItem>(296);
                            grid.AddAttribute(297, "xs", 12);
                            grid.AddAttribute(298, "sm", 4);
                            grid.AddAttribute(299, "lg", 3);
                            grid.AddAttribute(300, "Class", "py-2");
                            grid.AddAttribute(301, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenComponent<MudTextField<string>>(302);
                                item.AddAttribute(303, "Label", "N. Unità");
                                item.AddAttribute(304, "Margin", Margin.Dense);
                                item.AddAttribute(305, "Variant", Variant.Outlined);
                                item.AddAttribute(306, "ReadOnly", true);
                                // The field labelled "N. Unità" shows DefleetDataInfo.ContractID
                                // from the lookup.
                                item.AddAttribute(307, "Value", DossierForLocationViewModel.DossierDetail.DefleetDataInfo.ContractID);
                                item.AddAttribute(308, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DossierForLocationViewModel.DossierDetail.DefleetDataInfo.ContractID = value));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            grid.OpenComponent<MudItem>(310);
                            grid.AddAttribute(311, "xs", 12);
                            grid.AddAttribute(312, "Class", "pa-0");
                            grid.AddAttribute(313, "ChildContent", (RenderFragment)(item =>
                            {
                                // A second divider separates the vehicle block from the rental and
                                // request fields below it.
                                item.OpenComponent<MudDivider>(314);
                                item.AddAttribute(315, "DividerType", DividerType.Middle);
                                item.AddAttribute(316, "Class", "my-4");
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            grid.OpenComponent<MudItem>(318);
                            grid.AddAttribute(319, "xs", 12);
                            grid.AddAttribute(320, "sm", 3);
                            grid.AddAttribute(321, "Class", "py-2");
                            grid.AddAttribute(322, "ChildContent", (RenderFragment)(item =>
                            {
                                // This select is bound to the page's IsOnRent property, not
                                // directly to the model, because the stored value is a nullable
                                // bool.
                                item.OpenComponent<MudSelect<int>>(323);
                                item.AddAttribute(324, "Label", "OnRent/IDLE");
                                item.AddAttribute(325, "Variant", Variant.Outlined);
                                item.AddAttribute(327, "Required", true);
                                item.AddAttribute(328, "Margin", Margin.Dense);
                                // Bound through the IsOnRent property, so choosing an option
                                // converts straight to the nullable field.
                                item.AddAttribute(329, "Value", IsOnRent);
                                // Writing through the property setter turns the select's int back
                                // into null, true or false on DossierInfo.IsOnRent.
                                item.AddAttribute(330, "ValueChanged", EventCallback.Factory.Create<int>(this, value => IsOnRent = value));
                                item.AddAttribute(331, "ChildContent", (RenderFragment)(select =>
                                {
                                    select.OpenComponent<MudSelectItem<int>>(332);
                                    // The disabled placeholder keeps 0, which stands for a null
                                    // IsOnRent, from being chosen by the user.
                                    select.AddAttribute(333, "Value", 0);
                                    select.AddAttribute(334, "Disabled", true);
                                    select.AddAttribute(335, "selected", true);
                                    select.AddAttribute(336, "ChildContent", (RenderFragment)(option => option.AddContent(337, "Seleziona... ")));
                                    select.CloseComponent();
                                    select.OpenComponent<MudSelectItem<int>>(339);
                                    select.AddAttribute(340, "Value", 1);
                                    // Value 1 maps to IsOnRent true through the property setter.
                                    select.AddAttribute(341, "ChildContent", (RenderFragment)(option => option.AddContent(342, "OnRent")));
                                    select.CloseComponent();
                                    select.OpenComponent<MudSelectItem<int>>(344);
                                    select.AddAttribute(345, "Value", 2);
                                    // Value 2 maps to IsOnRent false, and any other non-zero value
                                    // would be stored the same way.
                                    select.AddAttribute(346, "ChildContent", (RenderFragment)(option => option.AddContent(347, "IDLE")));
                                    select.CloseComponent();
                                }));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            grid.OpenComponent<MudItem>(349);
                            grid.AddAttribute(350, "xs", 12);
                            grid.AddAttribute(351, "sm", 3);
                            grid.AddAttribute(352, "Class", "py-2");
                            grid.AddAttribute(353, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenComponent<MudTextField<string>>(354);
                                item.AddAttribute(355, "Label", "Codice ARF");
                                item.AddAttribute(356, "Margin", Margin.Dense);
                                item.AddAttribute(357, "Variant", Variant.Outlined);
                                // The ARF code is entered by hand and stored on DossierInfo.
                                item.AddAttribute(358, "Value", DossierForLocationViewModel.DossierDetail.DossierInfo.ARF_Code);
                                item.AddAttribute(359, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DossierForLocationViewModel.DossierDetail.DossierInfo.ARF_Code = value));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            grid.OpenComponent<MudItem>(361);
                            grid.AddAttribute(362, "xs", 12);
                            grid.AddAttribute(363, "sm", 3);
                            grid.AddAttribute(364, "Class", "py-2");
                            grid.AddAttribute(365, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenComponent<MudTextField<string>>(366);
                                item.AddAttribute(367, "Label", "Durata");
                                item.AddAttribute(368, "Margin", Margin.Dense);
                                item.AddAttribute(369, "Variant", Variant.Outlined);
                                item.AddAttribute(370, "ReadOnly", true);
                                // The contract duration is filled by the fleet lookup, and
                                // ReadOnly keeps it from being edited.
                                item.AddAttribute(371, "Value", DossierForLocationViewModel.DossierDetail.DefleetDataInfo.ContractDuration);
                                item.AddAttribute(372, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DossierForLocationViewModel.DossierDetail.DefleetDataInfo.ContractDuration = value));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            grid.OpenComponent<MudItem>(374);
                            grid.AddAttribute(375, "xs", 12);
                            grid.AddAttribute(376, "Class", "py-2");
                            grid.AddAttribute(377, "ChildContent", (RenderFragment)(item =>
                            {
                                // MudField shows content inside a labelled outline without being
                                // an input, so the two defleet texts below cannot be edited.
                                item.OpenComponent<MudField>(378);
                                item.AddAttribute(379, "Label", "Info defleet:");
                                item.AddAttribute(380, "Margin", Margin.Dense);
                                item.AddAttribute(381, "Variant", Variant.Outlined);
                                item.AddAttribute(382, "ChildContent", (RenderFragment)(field =>
                                {
                                    field.OpenComponent<MudText>(383);
                                    // SaleType is shown on its own line, above the defleet info
                                    // text.
                                    field.AddAttribute(384, "ChildContent", (RenderFragment)(text => text.AddContent(385, DossierForLocationViewModel.DossierDetail.DefleetDataInfo.SaleType)));
                                    field.CloseComponent();
                                    field.OpenComponent<MudText>(387);
                                    // DefleetInfo is shown on the next line. Both values are
                                    // copied in by the fleet search.
                                    field.AddAttribute(388, "ChildContent", (RenderFragment)(text => text.AddContent(389, DossierForLocationViewModel.DossierDetail.DefleetDataInfo.DefleetInfo)));
                                    field.CloseComponent();
                                }));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            grid.OpenComponent<MudItem>(391);
                            grid.AddAttribute(392, "xs", 12);
                            grid.AddAttribute(393, "ChildContent", (RenderFragment)(item =>
                            {
                                // The requested work is a three-line required text, stored in
                                // DossierInfo.Note.
                                item.OpenComponent<MudTextField<string>>(394);
                                item.AddAttribute(395, "Label", "Intervento richiesto");
                                item.AddAttribute(396, "Margin", Margin.Dense);
                                item.AddAttribute(397, "Lines", 3);
                                item.AddAttribute(398, "Variant", Variant.Outlined);
                                item.AddAttribute(399, "Required", true);
                                item.AddAttribute(400, "Value", DossierForLocationViewModel.DossierDetail.DossierInfo.Note);
                                item.AddAttribute(401, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DossierForLocationViewModel.DossierDetail.DossierInfo.Note = value));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();

                            grid.OpenComponent<MudItem>(403);
                            grid.AddAttribute(404, "xs", 12);
                            grid.AddAttribute(405, "Class", "py-2");
                            grid.AddAttribute(406, "ChildContent", (RenderFragment)(item =>
                            {
                                // The refusal reason is shown read-only. It is stored on
                                // DossierInfo.ReasonForRefusal.
                                item.OpenComponent<MudTextField<string>>(407);
                                item.AddAttribute(408, "Label", "Rifiuto");
                                item.AddAttribute(409, "Lines", 3);
                                item.AddAttribute(410, "Variant", Variant.Outlined);
                                item.AddAttribute(411, "ReadOnly", true);
                                item.AddAttribute(412, "Margin", Margin.Dense);
                                item.AddAttribute(413, "Value", DossierForLocationViewModel.DossierDetail.DossierInfo.ReasonForRefusal);
                                item.AddAttribute(414, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DossierForLocationViewModel.DossierDetail.DossierInfo.ReasonForRefusal = value));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();
                        }));
                        cardContent.CloseComponent();
                    }));
                    card.CloseComponent();
                }));
                builder.CloseComponent();

                // The action bar is a sibling of the card, not a child of it, since the card was
                // closed just above.
                builder.OpenComponent<MudCardActions>(415);
                builder.AddAttribute(416, "ChildContent", (RenderFragment)(actions =>
                {
                    actions.OpenComponent<MudItem>(417);
                    actions.AddAttribute(418, "xs", 12);
                    actions.AddAttribute(419, "md", 3);
                    actions.AddAttribute(420, "Class", "py-2");
                    actions.AddAttribute(421, "ChildContent", (RenderFragment)(item =>
                    {
                        // Full width within its md 3 column, so the button stretches across its
                        // grid item.
                        item.OpenComponent<MudButton>(422);
                        item.AddAttribute(423, "FullWidth", true);
                        item.AddAttribute(424, "Variant", Variant.Filled);
                        item.AddAttribute(425, "DropShadow", false);
                        item.AddAttribute(426, "Color", Color.Primary);
                        item.AddAttribute(427, "EndIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M2.01 21L23 12 2.01 3 2 10l15 2-15 2z\"/>");
                        // Send and delete are both disabled once the dossier has been sent to the
                        // supervisor.
                        item.AddAttribute(428, "Disabled", DossierForLocationViewModel.DossierDetail.DossierInfo.IsSendedToSupervisor);
                        // The handler returns a Task. EventCallback awaits it and then re-renders
                        // this component, so the view model's state after the send is shown.
                        item.AddAttribute(429, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SendToSupervisor));
                        // AddMarkupContent inserts the string as HTML, so the strong tags render
                        // as bold text rather than showing up literally.
                        item.AddAttribute(430, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(431, "<strong>Invia al supervisore</strong>")));
                        item.CloseComponent();
                    }));
                    actions.CloseComponent();

                    actions.OpenComponent<MudItem>(433);
                    actions.AddAttribute(434, "xs", 12);
                    actions.AddAttribute(435, "md", 4);
                    actions.AddAttribute(436, "Class", "py-2");
                    actions.AddAttribute(437, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenElement(438, "div");
                        item.AddAttribute(439, "class", "d-flex align-center justify-center mud-height-full");
                        // The text fills its centred flex container, so the sent date sits between
                        // the two buttons.
                        item.OpenComponent<MudText>(440);
                        item.AddAttribute(441, "Class", "mud-width-full");
                        item.AddAttribute(442, "ChildContent", (RenderFragment)(text =>
                        {
                            text.AddContent(443, "Inviato il: ");
                            // An empty string is shown when no date is set. Otherwise the short
                            // date format of the current culture is used.
                            text.AddContent(444, DossierForLocationViewModel.DossierDetail.DossierInfo.AuctionCreatedDate.HasValue ? DossierForLocationViewModel.DossierDetail.DossierInfo.AuctionCreatedDate.Value.ToShortDateString() : "");
                        }));
                        item.CloseComponent();
                        item.CloseElement();
                    }));
                    actions.CloseComponent();

                    actions.OpenComponent<MudItem>(446);
                    actions.AddAttribute(447, "xs", 12);
                    actions.AddAttribute(448, "md", 3);
                    actions.AddAttribute(449, "Class", "py-2");
                    actions.AddAttribute(450, "ChildContent", (RenderFragment)(item =>
                    {
                        // Clicking calls DeleteDossier directly. No confirmation dialog is shown
                        // first.
                        item.OpenComponent<MudButton>(451);
                        item.AddAttribute(452, "FullWidth", true);
                        item.AddAttribute(453, "Variant", Variant.Filled);
                        item.AddAttribute(454, "DropShadow", false);
                        // The error colour marks this as the destructive action, set apart from
                        // the primary-coloured send button.
                        item.AddAttribute(455, "Color", Color.Error);
                        item.AddAttribute(456, "EndIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>");
                        item.AddAttribute(457, "Disabled", DossierForLocationViewModel.DossierDetail.DossierInfo.IsSendedToSupervisor);
                        // Same EventCallback pattern as the send button. The page re-renders after
                        // DeleteDossier finishes if navigation has not already left it.
                        item.AddAttribute(458, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteDossier));
                        item.AddAttribute(459, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(460, "<strong>Elimina pratica</strong>")));
                        item.CloseComponent();
                    }));
                    actions.CloseComponent();
                }));
                builder.CloseComponent();

                // The attachments heading and component are rendered only inside the loaded
                // branch, below the action bar.
                builder.OpenComponent<MudText>(461);
                builder.AddAttribute(462, "Typo", Typo.h5);
                builder.AddAttribute(463, "Class", "mb-4");
                builder.AddAttribute(464, "ChildContent", (RenderFragment)(title => title.AddContent(465, "Allegati")));
                builder.CloseComponent();

                // NewAttachmentsComponent manages the dossier's photos. The count checked in
                // SendToSupervisor is fetched fresh on each click, so uploads made here are taken
                // into account.
                builder.OpenComponent<NewAttachmentsComponent>(466);
                // The attachments component is keyed by the dossier Id. SendToSupervisor counts
                // attachments by that same Id.
                builder.AddAttribute(467, "DossierId", DossierForLocationViewModel.DossierDetail.DossierInfo.Id);
                builder.CloseComponent();
            }
            else
            {
                // Two skeleton blocks, 40px and 200px tall, fill the space until DossierDetail is
                // available.
                builder.OpenComponent<MudSkeleton>(468);
                builder.AddAttribute(469, "Height", "40px");
                builder.CloseComponent();
                builder.OpenComponent<MudSkeleton>(471);
                builder.AddAttribute(472, "Height", "200px");
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// The middle crumb points to the home route like the first one. The last crumb is disabled
        /// because it is the current page.
        /// </summary>
        private readonly List<BreadcrumbItem> _items = new()
    {
        new BreadcrumbItem("Home", href: "/"),
        new BreadcrumbItem("Ricerca", href: "/"),
        new BreadcrumbItem("Dettaglio pratica", href: null, disabled: true),
    };
    }
}
