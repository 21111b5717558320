/*
 * Declares an awaitable download from base64 content, file name and content type.
 */
namespace sellavan.Client.Services {
    public interface IDownloadFileService {
        Task DownloadFile(string base64FileString, string fileName, DownloadContentType contentType);
    }
}
