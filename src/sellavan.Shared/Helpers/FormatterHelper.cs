/*
 * Turns numbers, dates and status codes into display text and inline CSS style fragments. Numbers
 * and dates go through .NET format strings, so separators follow the current culture. The euro
 * variants append "€" with no space. Null inputs give an empty string. The auction and damage
 * methods map integer codes to fixed style strings, with empty or neutral styling for unlisted
 * codes.
 */
namespace sellavan.Shared.Helpers;

public static class FormatterHelper
{
    public static string DoubleToString(double value)
    {
        // N2 adds group separators and two decimals, so 1234.5 becomes "1,234.50" under an English
        // culture.
        return value.ToString("N2");
    }

    public static string DoubleToStringEuro(double value)
    {
        return value.ToString("N2") + "€";
    }

    /// <summary>
    /// Unlike DoubleToString, both decimal overloads always add the euro sign.
    /// </summary>
    public static string DecimalToString(decimal value)
    {
        return value.ToString("N2") + "€";
    }

    public static string DecimalToString(decimal? value)
    {
        if (value == null)
            return "";

        return value.Value.ToString("N2") + "€";
    }

    public static string IntToString(int value)
    {
        return value.ToString("N0");
    }

    /// <summary>
    /// Takes a percentage number, not a fraction: dividing by 100 cancels the ×100 of the P format,
    /// so 12.5 shows as 12.50 % with two decimals.
    /// </summary>
    public static string PercToString(double value)
    {
        return (value / 100).ToString("P2");
    }

    /// <summary>
    /// Uses the same scaling as the double overload, but P0 rounds to whole percent, so 12.4m shows
    /// as 12 %.
    /// </summary>
    public static string PercToString(decimal value)
    {
        return (value / 100).ToString("P0");
    }
    
    public static string DateToString(DateTime? value)
    {
        if (value == null)
            return "";

        // Uses a two-digit year and a 24-hour clock; the dashes are literal, while ':' is the
        // culture's time separator.
        return value.Value.ToString("dd-MM-yy HH:mm");
    }

    public static string DateToOnlyDate(DateTime? value)
    {
        if (value == null)
            return "";

        return value.Value.ToString("dd-MM-yy");
    }


    /// <summary>
    /// Blank input gives an empty string. Text that DateOnly parses under the current culture is
    /// reformatted as dd-MM-yy, and anything else is returned unchanged.
    /// </summary>
    public static string DateToShort(string? value)
    {
        if (string.IsNullOrWhiteSpace(value))
            return "";

        if (DateOnly.TryParse(value, out DateOnly dt))
            return dt.ToString("dd-MM-yy");

        return value;
    }

    /// <summary>
    /// Maps an auction status code to CSS declarations that end in "; ", so the result can be
    /// concatenated with other styles. Dark backgrounds also set white text. Codes 0 and 12 share a
    /// style, as do 6 and 7. An unlisted code such as 4 or 5 gives an empty string.
    /// </summary>
    public static string AuctionToColor(int value)
    {
        return value switch
        {
            0 or 12 => "color:white; background-color: black; ",
            1 => "background-color: moccasin; ",
            2 => "background-color: paleturquoise; ",
            3 => "background-color: lightgray; ",
            6 or 7 => "color:white; background-color: dimgray; ",
            8 => "color:white; background-color: dodgerblue; ",
            9 => "background-color: lightgreen; ",
            10 => "background-color: gold; ",
            11 => "color:white; background-color: green; ",
            13 => "background-color: aqua; ",
            14 => "color:white; background-color: red; ",
            20 => "background-color: pink; ",
            200 => "background-color: tomato; ",
            201 => "color:white; background-color: indigo; ",
            202 => "color:white; background-color: violet; ",
            _ => "",
        };
    }

    /// <summary>
    /// Uses the same colour for each code as AuctionToColor, drawn as a 4px left border instead of
    /// a background.
    /// </summary>
    public static string AuctionToBorderColor(int value)
    {
        return value switch
        {
            0 or 12 => "border-left: 4px solid black; ",
            1 => "border-left: 4px solid moccasin; ",
            2 => "border-left: 4px solid paleturquoise; ",
            3 => "border-left: 4px solid lightgray; ",
            6 or 7 => "border-left: 4px solid dimgray; ",
            8 => "border-left: 4px solid dodgerblue; ",
            9 => "border-left: 4px solid lightgreen; ",
            10 => "border-left: 4px solid gold; ",
            11 => "border-left: 4px solid green; ",
            13 => "border-left: 4px solid aqua; ",
            14 => "border-left: 4px solid red; ",
            20 => "border-left: 4px solid pink; ",
            200 => "border-left: 4px solid tomato; ",
            201 => "border-left: 4px solid indigo; ",
            202 => "border-left: 4px solid violet; ",
            _ => "",
        };
    }

    /// <summary>
    /// Item1 is the cell style and Item2 the label. Level 0 is "Sf". Levels 1–3, 4–6 and 7–9 form
    /// green, blue and red bands graded "-", plain and "+". Level 10 is "S" on yellow. Any other
    /// value, including negatives, gives a white cell with an empty label.
    /// </summary>
    public static Tuple<string, string> DamageToColumn(int value)
    {
        return value switch
        {
            0 => Tuple.Create("text-align:center; color:white; background-color: green; font-size:80%;  ", "Sf"),
            1 => Tuple.Create("text-align:center; color:white; background-color: green; font-size:80%; ", "L -"),
            2 => Tuple.Create("text-align:center; color:white; background-color: green; font-size:80%; ", "L"),
            3 => Tuple.Create("text-align:center; color:white; background-color: green; font-size:80%; ", "L +"),
            4 => Tuple.Create("text-align:center; color:white; background-color: blue; font-size:80%; ", "M -"),
            5 => Tuple.Create("text-align:center; color:white; background-color: blue; font-size:80%; ", "M"),
            6 => Tuple.Create("text-align:center; color:white; background-color: blue; font-size:80%; ", "M +"),
            7 => Tuple.Create("text-align:center; color:white; background-color: red; font-size:80%; ", "G -"),
            8 => Tuple.Create("text-align:center; color:white; background-color: red; font-size:80%; ", "G"),
            9 => Tuple.Create("text-align:center; color:white; background-color: red; font-size:80%; ", "G +"),
            10 => Tuple.Create("text-align:center; background-color: yellow; font-size:80%; ", "S"),
            _ => Tuple.Create("text-align:center; background-color: white; font-size:80%; ", ""),
        };
    }
}
