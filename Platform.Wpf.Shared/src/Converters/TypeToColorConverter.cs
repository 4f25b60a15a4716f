/*
 * Picks a brush for a record type from a color list. values[0] is the type, values[1] an
 * ObservableCollection<RecordColorModel>, and values[2] a bool choosing the back color over the
 * fore color.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using Platform.Shared.Models;
using Platform.Wpf.Shared.Controls.Windows;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Platform.Wpf.Shared.Converters
{
    public class TypeToColorConverter : IMultiValueConverter
    {
        public object? Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Calling ToString on a null first value throws NullReferenceException.
            var type = values[0].ToString();
            // A missing list, or a type without an entry in it, gives a brush with the default
            // color.
            if (values[1] is not ObservableCollection<RecordColorModel> colorsList)
            {
                return new SolidColorBrush();
            }

            var typeLevel = colorsList.FirstOrDefault(lvlColor => lvlColor.Type == type);
            if (typeLevel == null)
            {
                return new SolidColorBrush();
            }
            var color = (bool)values[2] ? typeLevel.BackColor.RgbColor : typeLevel.ForeColor.RgbColor;
            // FromRgb sets alpha to 255, so the brush is always opaque.
            return new SolidColorBrush(System.Windows.Media.Color.FromRgb(color.Red, color.Green, color.Blue));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

       
    }
}
