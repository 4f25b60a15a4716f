/*
 * Maps two numeric row values from a multi-binding to a background category name: "None",
 * "Moderate" or "Danger". The first value must be negative and the second non-negative and above a
 * small floor. The ratio of the first value's magnitude to the second then picks the category. A
 * wrong value count or any non-double input yields "None".
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Platform.Wpf.Shared.Converters
{
    public class AdminPanelRowDataToRowBackgroundConverter : IMultiValueConverter
    {
        private const string None = "None";
        private const string Moderate = "Moderate";
        private const string Danger = "Danger";

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 2)
            {
                return None;
            }

            if (values.Any(value => !(value is double)))
            {
                return None;
            }

            var usend = (double)values[0];
            // Only a negative first value, a loss, can raise the category; zero or positive stays
            // "None".
            if (usend >= 0)
            {
                return None;
            }
            usend    = Math.Abs(usend);

            var drawdown = (double)values[1];
            if (drawdown < 0)
            {
                return None;
            }
            drawdown = Math.Abs(drawdown);

            // Keeps the division below away from a zero or near-zero drawdown.
            if (drawdown < 0.0001)
            {
                return None;
            }

            // Example: usend -80 with drawdown 100 gives 0.8, which is "Moderate"; -95 gives 0.95,
            // "Danger"; -50 gives 0.5, "None".
            var percent = usend / drawdown;
            if (percent < 0.75)
            {
                return None;
            }

            if (percent < 0.9)
            {
                return Moderate;
            }

            return Danger;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
