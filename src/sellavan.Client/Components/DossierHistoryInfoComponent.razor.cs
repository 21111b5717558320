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
            // never diverge. A different dossier has its history loaded on the next parameter set.
            get { return DossierHistoryInfoComponentViewModel.DossierId; }
            set
            {
                if (value != DossierHistoryInfoComponentViewModel.DossierId)
                    OnParametersSetAsyncExecuted = false;
                DossierHistoryInfoComponentViewModel.DossierId = value;
            }
        }

        protected override async Task OnParametersSetAsync()
        {
            // The history loads on the first parameter set and again whenever DossierId changes.
            if (OnParametersSetAsyncExecuted == false)
            {
                await DossierHistoryInfoComponentViewModel.RetrieveInfoAsync();
                OnParametersSetAsyncExecuted = true;
            }
        }
    }
}
