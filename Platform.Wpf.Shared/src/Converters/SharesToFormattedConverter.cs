/*
 * Multi-binding converter for a share count. values[0] is the int count and values[1] a
 * Level2ViewSettingsModel whose ShowDividedby100 flag chooses between the raw count and the count
 * divided by 100, both written with invariant culture.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;
using DradaLix.Platform.Equity.Models.MarketData.Level2;

namespace Platform.Wpf.Shared.Converters
{
    public class SharesToFormattedConverter : IMultiValueConverter
    {
        private const double Divisor = 100d;

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // An unset first binding shows empty text instead of failing the cast.
                if (values[0] == DependencyProperty.UnsetValue)
                {
                    return "";
                }

                var val = (int)values[0];
                var settings = (Level2ViewSettingsModel)values[1];

                if (!settings.ShowDividedby100)
                {
                    return val.ToString(CultureInfo.InvariantCulture);
                }

                // E.g. 250 gives "2.5" and 300 gives "3".
                return (val / 100d).ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
            }

            // Wrong types or missing values are swallowed by the catch and show the number 0.
            return 0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                                                              System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
