using System.Windows.Media;
using Platform.Shared.Models;

namespace Platform.Wpf.Shared.Extensions
{
    /// <summary>
    /// Turns a stored colour into a WPF brush.
    /// </summary>
    public static class RgbColorExtension
    {
        public static SolidColorBrush ToSolidColorBrush(this RgbColor rgbColor)
        {
            return new SolidColorBrush(Color.FromRgb(rgbColor.Red, rgbColor.Green, rgbColor.Blue));
        }
    }
}
