/*
 * Wraps a file's content as a single Base64 string.
 */
namespace sellavan.Shared.Models
{
    public class Base64FileResult
    {
		public string Base64String { get; set; }
    }
}
