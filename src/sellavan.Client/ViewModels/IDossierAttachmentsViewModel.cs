/*
 * Declares attachment state for one dossier: DossierId is held on the model, so
 * RetrieveAttachmentsDetailAsync and DeleteAttachment take no dossier id, and SelectedAttachment
 * and HideLoadButton are settable.
 */
using sellavan.Client.Services;
using sellavan.Shared.Models;
using System.Collections.Concurrent;

namespace sellavan.Client.ViewModels {
    public interface IDossierAttachmentsViewModel {
        Task RetrieveAttachmentsDetailAsync();
        IEnumerable<DossierDetail.Attachment> Attachments { get; }
        Task AddAttachment(DossierDetail.Attachment attachment);
        Task<StringJsonResult> DeleteAttachment(string attachmentId);
        bool HideLoadButton { get; set; }
        DossierDetail.Attachment SelectedAttachment { get; set; }
        string DossierId { get; set; }
    }
}
