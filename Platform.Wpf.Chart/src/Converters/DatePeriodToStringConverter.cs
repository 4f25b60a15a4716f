/*
 * Turns a DatePeriodEnum value into the localized label for that period, taken from the shared
 * Resources strings, for display through a WPF binding. Null and enum values without a matching
 * case both give an empty string. The converter works in one direction only.
 */
using System;
using System.Globalization;
using Platform.Localization.Properties;
using Platform.ViewModels.Chart.Enums;
using System.Windows.Data;

namespace Platform.Wpf.Chart.Converters
{
    public class DatePeriodToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null source yields an empty label, so the binding shows no text.
            if (value == null)
            {
                return string.Empty;
            }

            // Unboxing cast: a non-null value that is not a DatePeriodEnum throws
            // InvalidCastException.
            switch ((DatePeriodEnum) value)
            {
                case DatePeriodEnum.OneMinute:
                    return Platform.Localization.Properties.Resources.DatePeriodOneMinute;
                case DatePeriodEnum.TwoMinutes:
                    return Platform.Localization.Properties.Resources.DatePeriodTwoMinutes;
                case DatePeriodEnum.FiveMinutes:
                    return Platform.Localization.Properties.Resources.DatePeriodFiveMinutes;
                case DatePeriodEnum.FifteenMinutes:
                    return Platform.Localization.Properties.Resources.DatePeriodFifteenMinutes;
                case DatePeriodEnum.ThirtyMinutes:
                    return Platform.Localization.Properties.Resources.DatePeriodThirtyMinutes;
                case DatePeriodEnum.OneHour:
                    return Platform.Localization.Properties.Resources.DatePeriodOneHour;
                case DatePeriodEnum.OneDay:
                    return Platform.Localization.Properties.Resources.DatePeriodOneDay;
                case DatePeriodEnum.OneWeek:
                    return Platform.Localization.Properties.Resources.DatePeriodOneWeek;
                case DatePeriodEnum.OneMonth:
                    return Platform.Localization.Properties.Resources.DatePeriodOneMonth;
                // Any enum value not listed above, such as a newly added period, shows as blank.
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Bindings using this converter must be one-way, because any write back throws.
            throw new NotSupportedException();
        }
    }
}
