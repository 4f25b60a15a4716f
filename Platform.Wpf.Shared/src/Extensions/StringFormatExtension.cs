/*
 * Formats a double with a fixed en-US culture, wrapping an optional format spec in a composite
 * format; a blank spec gives the default text.
 */
using System.Globalization;

namespace Platform.Wpf.Shared.Extensions
{
    public static class StringFormatExtension
    {
        static CultureInfo UsCultureInfo { get; } = new CultureInfo("en-US");

        public static string GetDisplayValue(this double value, string dispayFormat)
        {
            if (string.IsNullOrWhiteSpace(dispayFormat))
            {
                return value.ToString(UsCultureInfo);
            }

            // Example: "N2" becomes "{0:N2}", so 1234.5 prints "1,234.50".
            var format = "{0:" + dispayFormat + "}";
            return string.Format(UsCultureInfo, format, value);
        }
    }
}
