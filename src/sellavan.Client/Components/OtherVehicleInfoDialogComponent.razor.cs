/*
 * Shows extra vehicle data for the given plate in a MudBlazor dialog, reloading it from the
 * vehicle service each time parameters are set.
 */
using sellavan.Client.Services;
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace sellavan.Client.Components
{
    public partial class OtherVehicleInfoDialogComponent : ComponentBase
    {
        [Inject]
        private IVehicleService VehicleService { get; set; }

        [CascadingParameter]
        private MudDialogInstance MudDialog { get; set; }

        [Parameter]
        public string Plate { get; set; }

        private OtherVehicleInfoFromCsv OtherVehicleInfo;

        protected async override Task OnParametersSetAsync()
        {
            OtherVehicleInfo = await VehicleService.GetOtherVehicleInfo(Plate);

            // A null result is replaced with an empty record, so the field is never null once
            // loading finishes.
            if(OtherVehicleInfo == null)
            {
                OtherVehicleInfo = new OtherVehicleInfoFromCsv();
            }
        }

        /// <summary>
        /// Closes as cancelled, returning no data to the caller.
        /// </summary>
        private void Close() => MudDialog.Close(DialogResult.Cancel());
    }
}
