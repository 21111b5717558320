using Microsoft.AspNetCore.Components;
using sellavan.Client.ViewModels;

namespace sellavan.Client.Components
{
    /// <summary>
    ///  Component class of DossierHistoryInfoComponent used to populate the Razor component view.
    /// </summary>
    public partial class DossierHistoryInfoComponent
    {
        private bool OnParametersSetAsyncExecuted;

        [Inject]
        private IDossierHistoryInfoComponentViewModel DossierHistoryInfoComponentViewModel { get; set; } = default!;

        [Parameter]
        public string DossierId
        {
            // DossierId is stored only in the view model, so the parameter and the view model
            // never diverge.
            get { return DossierHistoryInfoComponentViewModel.DossierId; }
            set { DossierHistoryInfoComponentViewModel.DossierId = value; }
        }

        protected override async Task OnParametersSetAsync()
        {
            // The history loads only on the first parameter set; later changes to DossierId do not
            // reload it, so the text keeps showing the first dossier's history.
            if (OnParametersSetAsyncExecuted == false)
            {
                await DossierHistoryInfoComponentViewModel.RetrieveInfoAsync();
                OnParametersSetAsyncExecuted = true;
            }
        }
    }
}
