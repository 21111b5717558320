/*
 * Status filter with paging. FromRow treats PageNumber as zero-based, so page 2 at size 10 gives
 * row 21.
 */
namespace sellavan.Shared.HttpRequestModels;

public class GetDossiersRequestModel
{
    public int Status { get; set; }
    public int PageNumber { get; set; }
    public int PageSize { get; set; }
    public int FromRow => PageNumber * PageSize + 1;
}
