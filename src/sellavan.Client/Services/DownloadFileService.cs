/*
 * Starts a browser file download from base64 content. DownloadFile maps the requested content type
 * to a MIME string and passes the data, name and type as one object to the JavaScript function
 * downloadFromBase64, which must be defined on the page. A null file name is sent as an empty
 * string.
 */
using Microsoft.JSInterop;
using System.Threading.Tasks;
namespace sellavan.Client.Services
{
    public class DownloadFileService : IDownloadFileService
    {
        private readonly IJSRuntime _jsRuntime;
        /// <summary>
        /// Lookup table for DownloadFile. An enum value missing from this table makes the indexer
        /// throw KeyNotFoundException, and none sends an empty type.
        /// </summary>
        private Dictionary<DownloadContentType, string> _contentTypes = new() { { DownloadContentType.none, "" },
                                                                                    { DownloadContentType.excel, "application/vnd.ms-excel" },
                                                                                    { DownloadContentType.pdf, "application/pdf"} }; 
        public DownloadFileService(IJSRuntime jsRuntime)
        {
            _jsRuntime = jsRuntime;
        }
        public async Task DownloadFile(string base64FileString, string fileName, DownloadContentType contentType)
        {
            await _jsRuntime.InvokeVoidAsync(
                            "downloadFromBase64",
                                new
                                {
                                    Base64 = base64FileString,
                                    FileName = fileName ?? "",
                                    Type = _contentTypes[contentType]
                                });
        }
    }
}
