/*
 * Wraps a string Result with an integer ErrorLevel.
 */
namespace sellavan.Shared.Models;
public class StringJsonResult
{
    public string Result { get; set; }
    public int ErrorLevel { get; set; }
}
