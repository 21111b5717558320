using sellavan.Client.ViewModels;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace sellavan.Client.Components
{
    /// <summary>
    /// The fleet lookup in a dialog: it closes with the picked vehicle, or is cancelled.
    /// </summary>
    public partial class SearchFleetVehicleDialogComponent : ComponentBase
    {
        [CascadingParameter]
        private MudDialogInstance MudDialog { get; set; } = null!;

        [Parameter]
        public string Plate { get; set; } = null!;

        [Parameter]
        public string VIN { get; set; } = null!;

        private void OnVehicleSelected(SearchFleetVehicleViewModel.SearchFleetVehicleResult result) => MudDialog.Close(DialogResult.Ok(result));

        private void Cancel() => MudDialog.Cancel();
    }
}
