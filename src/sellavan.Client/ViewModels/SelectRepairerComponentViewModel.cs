/*
 * Loads the repairer list through IStatisticService and exposes it read-only. Repairers stays null
 * until RetrieveRepairersAsync completes, and each call replaces the previous list.
 */
using sellavan.Client.Services;
using sellavan.Shared.Models;

namespace sellavan.Client.ViewModels
{
    public class SelectRepairerComponentViewModel : ISelectRepairerComponentViewModel
    {
        private readonly IStatisticService _statisticService;

        private IEnumerable<Repairer> _repairers;

        public SelectRepairerComponentViewModel(IStatisticService statisticService)
        {
            _statisticService = statisticService;
        }

        public IEnumerable<Repairer> Repairers => _repairers;

        public async Task RetrieveRepairersAsync()
        {
            _repairers = await _statisticService.GetRepairers();
        }

    }
}
