/*
 * Loads the closing data of the given order through the injected view model and keeps an attached
 * supplier PDF in that model as base64. On confirm it closes the order through the view model,
 * runs the parent's callback and closes the dialog with a true result.
 */
using sellavan.Client.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;

namespace sellavan.Client.Components
{
    /// <summary>
    /// Closes a parts order with its delivery date, the agreed total and the supplier's order PDF;
    /// a closed order is only shown.
    /// </summary>
    public partial class ClosePartsOrderDialogComponent : ComponentBase
    {
        [Inject]
        private IClosePartsOrderViewModel ClosePartsOrderViewModel { get; set; } = null!;

        [CascadingParameter]
        private MudDialogInstance MudDialog { get; set; } = null!;

        [Parameter]
        public int OrderId { get; set; }

        [Parameter]
        public bool IsClosed { get; set; }

        [Parameter]
        public EventCallback ClosePartsOrderDialogComponentCallback { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Initialize runs before OrderId is set, so the retrieval that follows works on this
            // dialog's order.
            await ClosePartsOrderViewModel.Initialize();
            ClosePartsOrderViewModel.OrderId = OrderId;
            await ClosePartsOrderViewModel.RetrieveClosePartsOrderModelAsync();
        }

        private async Task UploadSupplierOrder(IBrowserFile file)
        {
            // The buffer takes the file's declared size. A file above 5 MB (5,242,880 bytes) makes
            // the read stream throw instead of filling it.
            byte[] content = new byte[file.Size];
            await file.OpenReadStream(maxAllowedSize: 1024 * 1024 * 5).ReadExactlyAsync(content);
            ClosePartsOrderViewModel.ClosePartsOrderModel.SupplierOrderBase64_pdf = Convert.ToBase64String(content);
        }

        private async Task ClosePartsOrder()
        {
            await ClosePartsOrderViewModel.ClosePartsOrder();
            // The callback runs before the dialog closes, so the parent can refresh before the
            // dialog's result comes back.
            await ClosePartsOrderDialogComponentCallback.InvokeAsync();
            MudDialog.Close(DialogResult.Ok(true));
        }

        private void Cancel() => MudDialog.Cancel();
    }
}
