/*
 * Turns a color string from a binding into a Brush through WPF's BrushConverter, which accepts
 * forms such as "#FF0000" or "Red".
 */
using System;
using System.Windows.Data;

namespace Platform.Wpf.Shared.Converters
{
    public class StringToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-string value throws InvalidCastException here.
            var colorString = (string)value;
            return new System.Windows.Media.BrushConverter().ConvertFromString(colorString);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion back not supported
            return new NotImplementedException();
        }
    }
}
