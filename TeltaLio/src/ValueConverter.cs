// The program's cell-value converter: grid cells hold numbers, numeric text or nothing.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

public static class ValueConverter
{
    public static double ToDouble(object value)
    {
        if (value == null || value is DBNull)
        {
            return 0d;
        }
        if (!(value is string))
        {
            return Convert.ToDouble(value, CultureInfo.CurrentCulture);
        }
        double result;
        return double.TryParse((string)value, NumberStyles.Any, CultureInfo.CurrentCulture, out result) ? result : 0d;
    }

    // the leading number of the value's text, as VB's Val reads it
    public static double ToNumber(object value)
    {
        Match number = Regex.Match(value == null || value is DBNull ? "" : Convert.ToString(value, CultureInfo.InvariantCulture), @"^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?");
        return number.Success ? double.Parse(number.Value, CultureInfo.InvariantCulture) : 0d;
    }

    public static int parseNumber(object value)
    {
        return (int)Math.Round(ToNumber(value));
    }

    public static string ToDisplayString(object value)
    {
        return value is double || value is decimal ? string.Format(CultureInfo.CurrentCulture, "{0:#,0.#####}", value) : Convert.ToString(value, CultureInfo.CurrentCulture);
    }
}
