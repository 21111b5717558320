/*
 * Manages one dossier's attachments in a Blazor component. Each time parameters are set, it
 * fetches the dossier's view model from the repository and reloads the attachment list. Picked
 * files are base64-encoded and added through that view model: images are first resized in the
 * browser, PDF and zip files are size-checked and kept unchanged, and other types are skipped.
 * Display helpers build data URLs or icon paths by file name, and three public fields hold the
 * overlay state that OpenOverlay sets and CloseOverlay clears.
 */
#nullable disable warnings
using sellavan.Client.Services;
using sellavan.Client.ViewModels;
using sellavan.Shared.Models;
using static sellavan.Shared.Models.DossierDetail;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using MudBlazor;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace sellavan.Client.Components
{
    public partial class NewAttachmentsComponent : ComponentBase
    {
        [Inject] private IDossierAttachmentsViewModelRepository DossierAttachmentsViewModelRepository { get; set; }
        /// <summary>
        /// OnParametersSetAsync overwrites this with the repository's view model for DossierId, and
        /// the methods below use that instance.
        /// </summary>
        [Inject] private IDossierAttachmentsViewModel DossierAttachmentsViewModel { get; set; }
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IDialogService Dialog { get; set; }
        [Inject] private IJSRuntime JSRuntime { get; set; }
        [Inject] private IDownloadFileService DownloadFileService { get; set; }

        /// <summary>
        /// Required: OnParametersSetAsync throws if this is null, empty or whitespace.
        /// </summary>
        [Parameter] public string DossierId { get; set; }
        [Parameter] public bool HideLoadButton { get; set; }

        private async void UploadFiles(InputFileChangeEventArgs e)
        {
            // 5 * 1024 * 1024 = 5,242,880 bytes. It is the read limit for every stream and the
            // explicit size check for PDF and zip files.
            int maxAllowedSize = 1024 * 1024 * 5; //5MB

            // More than 10 picked files makes this call throw rather than take the first 10.
            foreach (IBrowserFile file in e.GetMultipleFiles(10))
            {
                string extension = System.IO.Path.GetExtension(file.Name);

                if (!string.IsNullOrWhiteSpace(extension))
                {
                    extension = extension.Replace(".", "");
                }

                var uploadedFile = new Attachment();

                // Chooses the branch by the browser-reported content type, not by the extension.
                switch (file.ContentType)
                {
                    case "image/png":
                    case "image/jpeg":
                    case "image/gif":

                        var imgFormat = file.ContentType;
                        // Scales the image to fit within 800x600 in the format it already has.
                        var resizedFile = await file.RequestImageFileAsync(imgFormat, 800, 600);  // resize the file to 800x600.

                        // A resized image over the limit makes this read throw; no snackbar
                        // message is shown for it.
                        Stream stream = resizedFile.OpenReadStream(maxAllowedSize); // adding cancelation token default, 
                        MemoryStream ms = new MemoryStream();
                        await stream.CopyToAsync(ms);
                        stream.Close();

                        uploadedFile.DossierId = DossierId;
                        uploadedFile.Name = resizedFile.Name;
                        uploadedFile.Size = resizedFile.Size;
                        uploadedFile.Base64Image = Convert.ToBase64String(ms.ToArray());
                        ms.Close();

                        break;

                    case "application/pdf":
                    case "application/x-zip-compressed":

                        uploadedFile.DossierId = DossierId;
                        uploadedFile.Name = file.Name;
                        uploadedFile.Size = file.Size;

                        // An oversized file gets an error snackbar and is skipped. The continue
                        // moves to the next file of the foreach, not out of the switch.
                        if (file.Size > maxAllowedSize)
                        {
                            Snackbar.Add($"Il file {file.Name} supera la dimensione massima di 5MB.", Severity.Error);
                            continue;
                        }
                        Stream stm = file.OpenReadStream(maxAllowedSize); // adding cancelation token default, 
                        MemoryStream mstm = new MemoryStream();
                        await stm.CopyToAsync(mstm);
                        stm.Close();

                        uploadedFile.Base64Image = Convert.ToBase64String(mstm.ToArray());

                        break;

                    default:

                        // Unsupported types such as text/plain are skipped with no message.
                        continue;

                }

                // Files are added one at a time, and each add is awaited before the next file is
                // read.
                await DossierAttachmentsViewModel.AddAttachment(uploadedFile);
            }

            // Reloads the list once after the whole batch. Because the handler is async void, the
            // explicit StateHasChanged is what rerenders after these awaits.
            await DossierAttachmentsViewModel.RetrieveAttachmentsDetailAsync();

            StateHasChanged();
        }

        private async Task DeleteAttachment(Attachment attachment)
        {
            var deleteResult = await DossierAttachmentsViewModel.DeleteAttachment(attachment.Id);

            // A non-empty Result is shown as the error text. A null result or a blank Result
            // counts as success.
            if (deleteResult != null && !string.IsNullOrWhiteSpace(deleteResult.Result))
            {
                Snackbar.Add(deleteResult.Result, severity: Severity.Error);
            }
            else
            {
                Snackbar.Add("Allegato cancellato correttamente.", Severity.Success);
            }

            StateHasChanged();
        }

        private async void DownloadAttachment(Attachment attachment)
        {
            await DownloadFileService.DownloadFile(attachment.Base64Image, attachment.Name, DownloadContentType.none);
        }

        protected override async Task OnParametersSetAsync()
        {
            if (string.IsNullOrWhiteSpace(DossierId))
            {
                throw new Exception("DossierId cannot be null.");
            }

            // The repository gives the view model that belongs to this DossierId.
            DossierAttachmentsViewModel = DossierAttachmentsViewModelRepository.GetViewModel(DossierId);
            await DossierAttachmentsViewModel.RetrieveAttachmentsDetailAsync();
        }

        public int selectedAttachmentIndex = 0;

        public void SelectAttachmentIndex(int index)
        {
            selectedAttachmentIndex = index;
        }

        /// <summary>
        /// With showIcon true the result is a thumbnail, so PDF and zip get static icons. With
        /// false it is a preview, so a PDF becomes a PDF data URL. Names are matched
        /// case-insensitively on their ending without the dot. Every other name gets an image/png
        /// data URL whatever its real format.
        /// </summary>
        private string ShowImageUrl(Attachment attachment, bool showIcon)
        {
            if (showIcon)
            {
                if (attachment.Name.ToLower().EndsWith("pdf"))
                    return "/assets/icons/pdf_icon.png";
                else if (attachment.Name.ToLower().EndsWith("zip"))
                    return "/assets/icons/zip_icon.png";
                else
                    return "data:image/png;base64," + attachment.Base64Image;
            }
            else
            {
                if (attachment.Name.ToLower().EndsWith("pdf"))
                    return "data:application/pdf;base64," + attachment.Base64Image;
                else if (attachment.Name.ToLower().EndsWith("zip"))
                    return "/assets/icons/zip_icon.png";
                else
                    return "data:image/png;base64," + attachment.Base64Image;
            }
        }

        private async void ShowImageInNewWindow(string imgbase64)
        {
            await JSRuntime.InvokeVoidAsync("showBase64ImageInNewWindow", imgbase64);
        }

        private async void ShowAttachmentInNewWindow(Attachment attachment)
        {
            // PDFs and images open through different JS functions; zip files are not opened at
            // all.
            if (attachment.Name.ToLower().EndsWith("pdf"))
                await JSRuntime.InvokeVoidAsync("showBase64PdfInNewWindow", attachment.Base64Image);
            else if (!attachment.Name.ToLower().EndsWith("zip"))
                await JSRuntime.InvokeVoidAsync("showBase64ImageInNewWindow", attachment.Base64Image);
        }

        public string OverlayAttachmentContent;
        public string OverlayAttachmentType;
        public bool OverlayVisibility = false;

        public void OpenOverlay(Attachment attachment)
        {
            OverlayAttachmentContent = ShowImageUrl(attachment, false);
            // Keeps the dot and lower-cases it, e.g. "Scan.PDF" gives ".pdf".
            OverlayAttachmentType = Path.GetExtension(attachment.Name.ToLower());
            OverlayVisibility = true;
        }

        public void CloseOverlay()
        {
            OverlayVisibility = false;
        }
    }
}
