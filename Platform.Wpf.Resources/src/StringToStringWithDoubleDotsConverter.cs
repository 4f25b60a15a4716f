/*
 * Binding converter that appends a colon to the value's text. A null value gives just ":" because
 * concatenating a null string adds nothing, and ConvertBack always throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Platform.Wpf.Resources
{
    public class StringToStringWithDoubleDotsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString() + ":";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
