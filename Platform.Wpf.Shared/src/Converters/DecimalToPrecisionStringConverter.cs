/*
 * Formats the first multi-binding value, a nullable double, with three decimals when the second
 * value is true and with two otherwise. Unset or zero input returns the integer 0 instead of a
 * string, and any cast failure returns "0.00".
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Platform.Wpf.Shared.Converters
{
    public class DecimalToPrecisionStringConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value[0] == DependencyProperty.UnsetValue)
                {
                    return 0;
                }

                var isThree = (bool)value[1];
                // A boxed double unboxes to double?, and null becomes 0; example: 1.23456 with
                // true gives "1.235", using the thread's current culture.
                var result = (double?)value[0] ?? 0;

                return result != 0.0 ? isThree ? result.ToString("0.000") : result.ToString("0.00") : 0;
            }
            catch (Exception)
            {
                return "0.00";
            }
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
