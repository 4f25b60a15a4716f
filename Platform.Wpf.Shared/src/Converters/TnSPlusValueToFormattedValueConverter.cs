/*
 * Formats bound numbers for display. Zero-like values become empty text, doubles become currency,
 * and other values pass through unchanged.
 */
using System;
using System.Windows.Data;

namespace Platform.Wpf.Shared.Converters
{
    public class TnSPlusValueToFormattedValueConverter : IValueConverter
    {
        private const double CompareValue = 0.00001;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                // Any double or float below 0.00001, negatives included, gives empty text, e.g.
                // -3.2 gives "". Decimal, int and long must be exactly zero.
                case double d when d < CompareValue:
                case float f when f < CompareValue:
                case decimal dec when dec == decimal.Zero:
                case int i when i == 0:
                case long l when l == 0:
                    return string.Empty;
                case double d:
                    // Uses the current culture's currency format, e.g. 12.5 shows as "$12.50"
                    // under en-US.
                    return $"{d:C}";
                case long l:
                    return l == 0 ? string.Empty : value;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
