/*
 * Shows the details of one parts order inside a MudBlazor dialog. It wraps
 * PartsOrderDetailComponent in an outlined card, passes its own OrderId down to it, and adds a
 * single Cancel action that closes the dialog through the cascaded MudDialogInstance.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace sellavan.Client.Components
{
    public class PartsOrderDetailDialogComponent : ComponentBase
    {
        [Parameter]
        public int OrderId { get; set; }

        /// <summary>
        /// Cancel calls through this instance directly, so the component must be shown inside a
        /// MudBlazor dialog for the Cancel button to work.
        /// </summary>
        [CascadingParameter]
        MudDialogInstance MudDialog { get; set; }

        private void Cancel() => MudDialog.Cancel();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudCard>(2);
                content.AddAttribute(3, "Outlined", true);
                content.AddAttribute(4, "Class", "mb-4");
                content.AddAttribute(5, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<MudCardContent>(6);
                    card.AddAttribute(7, "ChildContent", (RenderFragment)(cardContent =>
                    {
                        cardContent.OpenComponent<PartsOrderDetailComponent>(8);
                        // OrderId is forwarded unchanged, so the detail component gets the current
                        // value again whenever this dialog re-renders.
                        cardContent.AddAttribute(9, "OrderId", OrderId);
                        cardContent.CloseComponent();
                    }));
                    card.CloseComponent();
                }));
                content.CloseComponent();
            }));
            builder.AddAttribute(10, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudButton>(11);
                actions.AddAttribute(12, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                actions.AddAttribute(13, "ChildContent", (RenderFragment)(button => button.AddContent(14, "Cancel")));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
