/*
 * Upload body carrying a file name and the file content as Base64 text.
 */
namespace sellavan.Shared.HttpRequestModels;

public class UploadPO_Model
{
    public string Name { get; set; }
    public string Base64File { get; set; }
}
