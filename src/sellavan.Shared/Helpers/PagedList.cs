/*
 * A List holding one page of items plus paging totals. ToPagedList counts the source and then
 * queries one page from it, so the source is evaluated twice.
 */
using System.Diagnostics.CodeAnalysis;

namespace sellavan.Shared.Helpers;

public class PagedList<T> : List<T>
{
    public int PageNumber { get; private set; } = 1;
    public int TotalPages { get; }
    public int PageSize { get; } = 10;
    public int TotalCount { get; }
    public bool HasPrevious => PageNumber > 1;
    public bool HasNext => PageNumber < TotalPages;
    
    public PagedList(IEnumerable<T> items, int count, int pageNumber, int pageSize)
    {
        TotalCount = count;
        PageSize = pageSize;
        PageNumber = pageNumber;
        // Rounds up so a partial last page counts: 25 items at size 10 give 3 pages, and 0 items
        // give 0 pages.
        TotalPages = (int)Math.Ceiling(count / (double)pageSize);

        AddRange(items);
    }

    [SuppressMessage("Maintainability", "CA1062:Validate arguments of public methods", Justification = "<Pending>")]
    public static PagedList<T> ToPagedList(IQueryable<T> source, int pageNumber, int pageSize)
    {
        var count = source.Count();
        // pageNumber is 1-based, so page 3 at size 10 skips 20 rows and takes up to 10.
        var items = source.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();

        return new PagedList<T>(items, count, pageNumber, pageSize);
    }
}
