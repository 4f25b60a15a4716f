/*
 * Formats a decimal as en-US currency with two decimals, showing the value -1 as "Unlimited" and
 * null as "$0.00". A fixed en-US culture is used instead of the binding's culture, so the text
 * written here parses back the same way in ConvertBack.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Platform.Wpf.Shared.Converters
{
    public class DecimalToCurrencyWithUnlimitedConverter : IValueConverter
    {
        static readonly CultureInfo CultureInfo = new CultureInfo("en-US");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return 0.ToString("C2", CultureInfo);
            }

            // A non-null value that is not a boxed decimal throws InvalidCastException at this
            // cast.
            var decimalValue = (decimal)value;

            return decimalValue.Equals(-1)
                ? "Unlimited"
                : decimalValue.ToString("C2", CultureInfo);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var str = (string)value;
            // Turns "Unlimited" back into a boxed decimal -1. Any other text is parsed
            // as en-US currency, for example "$1,234.50".
            return string.Equals("Unlimited", str) ? -1m : decimal.Parse(str, NumberStyles.Currency, CultureInfo);
        }
    }
}
