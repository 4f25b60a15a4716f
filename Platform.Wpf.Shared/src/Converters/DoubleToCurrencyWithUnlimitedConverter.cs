/*
 * Formats a double as en-US currency with two decimals, shows -1 as "Unlimited" and null as
 * "$0.00", and parses text back with the same culture.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Platform.Wpf.Shared.Converters
{
    public class DoubleToCurrencyWithUnlimitedConverter : IValueConverter
    {
        static readonly CultureInfo CultureInfo = new CultureInfo("en-US");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return 0.ToString("C2", CultureInfo);
            }

            var doubleValue = (double)value;

            return doubleValue.Equals(-1)
                ? "Unlimited"
                : doubleValue.ToString("C2", CultureInfo);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var str = (string)value;
            // "Unlimited" comes back as a boxed int -1, while any other text comes back as a boxed
            // double.
            return string.Equals("Unlimited", str) ? (object)-1 : double.Parse(str, NumberStyles.Currency, CultureInfo);
        }
    }
}
