/*
 * Keeps one dossier's attachment list in step with the server. DossierId must be set before
 * retrieval or deletion. RetrieveAttachmentsDetailAsync replaces the list, while AddAttachment and
 * DeleteAttachment call the service and then update the local list without reloading it.
 */
using sellavan.Client.Services;
using sellavan.Client.ViewModels;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.Models;
using static sellavan.Shared.Models.DossierDetail;
using System.Net.Http;

namespace sellavan.Client.ViewModels;

public class DossierAttachmentsViewModel : IDossierAttachmentsViewModel
{
    private readonly IDossierService _dossierService;
    private IEnumerable<Attachment>? _attachments;
    public DossierAttachmentsViewModel(IDossierService dossierService)
    {
        _dossierService= dossierService;
    }
    public IEnumerable<Attachment>? Attachments { get { return _attachments; } }
    public bool HideLoadButton { get; set; }
    public Attachment? SelectedAttachment { get; set; }
    public string? DossierId { get; set; }
    public async Task AddAttachment(Attachment attachment)
    {
        // The local list changes only after SendAttachment completes; if it throws, the attachment
        // is not appended.
        await _dossierService.SendAttachment(attachment);
        if(_attachments==null)
        {
            _attachments = new List<Attachment>();
        }
        _attachments = _attachments.Append(attachment);
    }
    public async Task<StringJsonResult> DeleteAttachment(string attachmentId)
    {
        var res = await _dossierService.DeleteAttachment(DossierId, attachmentId);
        // The local entry is removed whatever the returned result says; that result is passed back
        // to the caller.
        _attachments = _attachments.Where(e => e.Id != attachmentId);
        return res;
    }
    public async Task RetrieveAttachmentsDetailAsync()
    {
        _attachments = await _dossierService.GetDossierAttachments(DossierId);
    }
}
