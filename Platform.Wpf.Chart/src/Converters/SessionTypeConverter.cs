/*
 * Removes MarketSession.Undefined from a session array so that a binding lists only the real
 * sessions.
 */
using System;
using System.Globalization;
using System.Linq;
using Platform.ViewModels.Chart.Enums;
using System.Windows.Data;

namespace Platform.Wpf.Chart.Converters
{
    public class SessionTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Where returns a lazy sequence rather than an array, and a null value makes Where
            // throw ArgumentNullException.
            return ((MarketSession[])value).Where(x => x != MarketSession.Undefined);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
