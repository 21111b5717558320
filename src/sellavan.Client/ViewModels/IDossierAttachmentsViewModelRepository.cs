/*
 * Declares storage of attachment view models keyed by string dossier id, with add and get.
 */
using System.Collections.Concurrent;

namespace sellavan.Client.ViewModels {
    public interface IDossierAttachmentsViewModelRepository {
        void AddViewModel(string dossierId, IDossierAttachmentsViewModel model);
        IDossierAttachmentsViewModel GetViewModel(string dossierId);
    }
}
