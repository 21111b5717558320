/*
 * Caches one attachments view model per dossier id, so the same instance and its loaded list are
 * reused for that dossier. GetViewModel creates and stores a new DossierAttachmentsViewModel with
 * DossierId set when none exists, and AddViewModel registers a given model only if the id is free.
 */
using sellavan.Client.Services;

namespace sellavan.Client.ViewModels
{
    public class DossierAttachmentsViewModelRepository : IDossierAttachmentsViewModelRepository
    {
        private readonly IDictionary<string, IDossierAttachmentsViewModel> _models;
        private readonly IDossierService _dossierService;
        public DossierAttachmentsViewModelRepository(IDossierService dossierService)
        {
            _dossierService = dossierService;
            _models = new Dictionary<string, IDossierAttachmentsViewModel>();
        }
        public void AddViewModel(string dossierId, IDossierAttachmentsViewModel model)
        {
            // An id already present keeps its existing model; the new one is ignored.
            if(!_models.ContainsKey(dossierId))
            {
                _models.Add(dossierId, model);
            }
        }
        public IDossierAttachmentsViewModel GetViewModel(string dossierId)
        {
            if (_models.ContainsKey(dossierId))
            {
                return _models[dossierId];
            }

            IDossierAttachmentsViewModel model = new DossierAttachmentsViewModel(_dossierService) { DossierId = dossierId };            
            _models.Add(dossierId, model);
            return model;
        }
    }
}
