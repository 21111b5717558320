/*
 * Extension methods format a date, or a nullable date, as year, month and day digits with no
 * separators. A nullable date with no value gives an empty string.
 */
using System.Diagnostics.CodeAnalysis;

namespace sellavan.Shared.Helpers;

public static class DateTimeExtensions
{
    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
    public static string ToYMD(this DateTime theDate) => theDate.ToString("yyyyMMdd");

    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
    public static string ToYMD(this DateTime? theDate) => theDate.HasValue ? theDate.Value.ToString("yyyyMMdd") : string.Empty;
}
