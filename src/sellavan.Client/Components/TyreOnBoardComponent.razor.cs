/*
 * Shows and edits which tyres are mounted on the vehicle identified by Plate, as a three-option
 * radio group. Whenever parameters arrive with a non-blank plate, the current value is loaded from
 * the vehicle service into _tyreOnBoard. A user's choice is sent back through SendTyreOnBoard only
 * when it differs from that value. The radio values are the constants on
 * SendTyreOnBoardRequestModel, so a loaded value selects a radio only if it equals one of them.
 */
using sellavan.Client.Services;
using sellavan.Shared.HttpRequestModels.Vehicles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace sellavan.Client.Components
{
    public class TyreOnBoardComponent : ComponentBase
    {
        /// <summary>
        /// Holds the last loaded or sent value. New choices are compared against it so that an
        /// unchanged choice is not sent again.
        /// </summary>
        private string _tyreOnBoard;
        [Inject]
        private IVehicleService VehicleService { get; set; }
        [Parameter]
        public string Plate { get; set; }

        protected override async Task OnParametersSetAsync()
        {
            // A blank or whitespace-only plate skips loading and keeps the previous value.
            if (!string.IsNullOrWhiteSpace(Plate))
            {
                _tyreOnBoard = await VehicleService.GetTyreOnBoard(Plate);
            }
        }

        private async Task OnSelectedOptionChanged(string tyreOnBoard)
        {
            // Sends only when there is a plate and a non-empty choice that differs from the
            // current value. The field is set before the await, so the group already shows the new
            // choice while the request is in progress.
            if (!string.IsNullOrEmpty(Plate) && !string.IsNullOrEmpty(tyreOnBoard) && !string.Equals(_tyreOnBoard, tyreOnBoard))
            {
                _tyreOnBoard = tyreOnBoard;
                await VehicleService.SendTyreOnBoard(new SendTyreOnBoardRequestModel()
                {
                    Plate = Plate,
                    TyreOnBoard = _tyreOnBoard
                });
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<strong style=\"margin-left:4px\">Monta gomme:</strong>\r\n");
            builder.OpenComponent<MudRadioGroup<string>>(1);
            // Binds the group by hand: Value reads the field, and ValueChanged goes through
            // OnSelectedOptionChanged, which is the only place the field changes on user input.
            builder.AddAttribute(2, "Value", _tyreOnBoard);
            builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, OnSelectedOptionChanged));
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(group =>
            {
                group.OpenComponent<MudRadio<string>>(5);
                group.AddAttribute(6, "Value", SendTyreOnBoardRequestModel.Summery);
                group.AddAttribute(7, "ChildContent", (RenderFragment)(radio => radio.AddContent(8, "Estive")));
                group.CloseComponent();

                group.OpenComponent<MudRadio<string>>(10);
                group.AddAttribute(11, "Value", SendTyreOnBoardRequestModel.Winter);
                group.AddAttribute(12, "ChildContent", (RenderFragment)(radio => radio.AddContent(13, "Invernali")));
                group.CloseComponent();

                group.OpenComponent<MudRadio<string>>(15);
                group.AddAttribute(16, "Value", SendTyreOnBoardRequestModel.FourSeasons);
                group.AddAttribute(17, "ChildContent", (RenderFragment)(radio => radio.AddContent(18, "4 Stagioni")));
                group.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
