/*
 * Loads the figures for a date range and vehicle subtype, then draws the charts from the
 * supervisors, statuses and dossier types chosen. The chart properties recompute from Selected on
 * every read, so a selector handler only sets its field and the next render redraws. LoadAsync
 * first triggers the back end's endpoint. If the back end answers that data is still being
 * updated, LoadAsync shows a notice and stops, leaving the previous data in place.
 */
using sellavan.Client.Services;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace sellavan.Client.Pages
{
    /// <summary>
    /// The supervisors' figures for a period: counters by status, the repairers most used, and the
    /// spending per day, for the supervisors, statuses and dossier types chosen.
    /// </summary>
    public partial class Dashboard : ComponentBase
    {
        [Inject] private IDashboardHttpRepository DashboardHttpRepository { get; set; } = null!;
        [Inject] private IDownloadFileService DownloadFileService { get; set; } = null!;
        [Inject] private ISnackbar Snackbar { get; set; } = null!;

        /// <summary>
        /// The dossier types every load starts with, all selected.
        /// </summary>
        private static readonly int[] AllDossierTypes = [1, 2, 7, 8, 3, 10];

        private readonly List<BreadcrumbItem> _items = new()
        {
            new BreadcrumbItem("Home", href: "/"),
            new BreadcrumbItem("Dashboard", href: null, disabled: true)
        };

        /// <summary>
        /// The default range runs from 30 days ago to today.
        /// </summary>
        private DateTime? _dateFrom = DateTime.Today.AddDays(-30);
        private DateTime? _dateTo = DateTime.Today;
        private int _vehicleSubType;
        private DashboardData? _data;

        /// <summary>
        /// Counts the loads, so that each load starts the selectors afresh.
        /// </summary>
        private int _loads;

        private string[] _supervisors = [];
        private IEnumerable<int> _statuses = [];
        private IEnumerable<int> _dossierTypes = AllDossierTypes;

        /// <summary>
        /// With no supervisor chosen nothing is shown; otherwise the figures come from the loaded
        /// data for the chosen supervisors.
        /// </summary>
        private UserDashboard? Selected => _supervisors.Length == 0 ? null : _data?.GetDashboardForUsers(_supervisors);

        /// <summary>
        /// Recomputed on each read, so the labels and the series each query again, and both come
        /// out in the same order.
        /// </summary>
        private List<RepairerCounter> Vendors => Selected?.GetTopVendors(_statuses).ToList() ?? [];
        private string[] VendorsLabels => Vendors.Select(e => e.RepairerName).ToArray();
        private List<ChartSeries> VendorsSeries => [new ChartSeries { Name = "Pratiche", Data = Vendors.Select(e => (double)e.Counter).ToArray() }];

        private List<SupervisorCounters> Days => Selected?.GetSupervisorsCountersGroupedByDossierType(_dossierTypes.ToArray()).ToList() ?? [];
        private string[] DaysLabels => Days.Select(e => e.ShortDay).ToArray();
        private List<ChartSeries> DaysSeries =>
        [
            new ChartSeries { Name = "Spesa totale", Data = Days.Select(e => e.SpendingTotal).ToArray() },
            new ChartSeries { Name = "Spesa media", Data = Days.Select(e => e.SpendingAverage).ToArray() },
            new ChartSeries { Name = "Pratiche", Data = Days.Select(e => (double)e.DossiersTotal).ToArray() }
        ];

        protected override async Task OnInitializedAsync() => await LoadAsync();

        private async Task LoadAsync()
        {
            // A cleared date picker counts as today, here and in the export.
            var from = _dateFrom ?? DateTime.Today;
            var to = _dateTo ?? DateTime.Today;
            var connected = await DashboardHttpRepository.CallDashboardEndpoint(from, to);
            if (connected.Result == DashboardData.UPDATING_DASHBOARD_DATA)
            {
                Snackbar.Add("Dati in aggiornamento, riprovare tra poco.", Severity.Info);
                return;
            }
            // A subtype of 0 means no filter and is sent as null.
            _data = await DashboardHttpRepository.GetDashboardData(from, to, _vehicleSubType == 0 ? null : _vehicleSubType);
            // Every supervisor in the new data is selected, and that in turn selects all of their
            // positive statuses.
            OnSupervisorsSelectedChanged(_data.GetSupervisors());
            _dossierTypes = AllDossierTypes;
            _loads++;
        }

        /// <summary>
        /// The counters follow the supervisors, so each new selection, a new array that keys the
        /// counters panel, starts every status selected again, as the panel's chips show.
        /// </summary>
        private void OnSupervisorsSelectedChanged(IEnumerable<string> supervisors)
        {
            _supervisors = supervisors.ToArray();
            // Statuses of 0 or below are left out of the preselection; with no data or no
            // supervisor, none are selected.
            _statuses = Selected?.Counters.Select(e => e.Status).Where(e => e > 0).ToList() ?? [];
        }

        private void OnCountersSelectedChanged(IEnumerable<int> statuses) => _statuses = statuses.ToList();

        private void OnDossierTypesSelectedChanged(IEnumerable<int> dossierTypes) => _dossierTypes = dossierTypes.ToList();

        private async Task DownloadValidateDossiers()
        {
            // The export uses the same date fallbacks and the current type and supervisor
            // selection; the status selection is not sent.
            var file = await DashboardHttpRepository.GetValidateDossiers(new GetValidateDossiersRequestModel
            {
                DateFrom = _dateFrom ?? DateTime.Today,
                DateTo = _dateTo ?? DateTime.Today,
                DossierTypes = _dossierTypes.ToList(),
                Supervisors = _supervisors
            });
            await DownloadFileService.DownloadFile(file.Base64String, "PraticheValidate.xlsx", DownloadContentType.excel);
        }
    }
}
