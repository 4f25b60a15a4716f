/*
 * Picks a brush for a grouped grid row from a list of color entries, using the row handle as the
 * index. The values arrive by position: color list, row handle, a foreground flag and a
 * total-column flag. Handles above 9 share entry 9, and the total column uses entry 10, so the
 * list needs at least 11 entries.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;
using Platform.Shared.Models;
using Platform.Wpf.Shared.Extensions;

namespace Platform.Wpf.Shared.Converters
{
    public class GroupByPriceToColorConverter : IMultiValueConverter
    {
        const int RecordColorsIndex = 0;
        const int RowHandleIndex = 1;
        const int IsForegroundColorIndex = 2;
        const int MaxColors = 9;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // With no color list bound yet, null is returned and no brush is applied.
            if (values[RecordColorsIndex] == null)
            {
                return null;
            }

            var recordColors = (ObservableCollection<RecordColorModel>)values[RecordColorsIndex];
            var rowHandle = (int)values[RowHandleIndex];
            // Example: handle 3 uses entry 3, and handle 15 is capped to entry 9.
            var recordColor = rowHandle <= MaxColors ? recordColors[rowHandle] : recordColors[MaxColors];

            if ((bool)values[3])
            {
                // For the total column
                recordColor = recordColors[10];
            }

            // When the flag at index 2 is true the entry's BackColor is used, otherwise its
            // ForeColor, and it is turned into a SolidColorBrush.
            return (bool)values[IsForegroundColorIndex]
                ? recordColor.BackColor.RgbColor.ToSolidColorBrush()
                : recordColor.ForeColor.RgbColor.ToSolidColorBrush();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
