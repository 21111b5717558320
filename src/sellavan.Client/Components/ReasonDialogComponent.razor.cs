using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace sellavan.Client.Components
{
    /// <summary>
    /// Asks for the reason of a rejection, an unlock or a discard; closes with the text.
    /// </summary>
    public partial class ReasonDialogComponent : ComponentBase
    {
        [CascadingParameter]
        private MudDialogInstance MudDialog { get; set; } = null!;

        [Parameter]
        public string Label { get; set; } = "Motivo";

        private string? _reason;

        /// <summary>
        /// Shows the dialog and gives the reason typed, or null when it is cancelled.
        /// </summary>
        public static async Task<string?> AskAsync(IDialogService dialogService, string title)
        {
            var result = await dialogService.Show<ReasonDialogComponent>(title, new DialogOptions { MaxWidth = MaxWidth.Small, FullWidth = true }).Result;
            return result!.Canceled ? null : result.Data as string;
        }

        private void Confirm() => MudDialog.Close(DialogResult.Ok(_reason));

        private void Cancel() => MudDialog.Cancel();
    }
}
