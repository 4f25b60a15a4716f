using System.Windows.Controls;

namespace Platform.Wpf.Shared.Controls.Utility
{
    /// <summary>
    /// The strip docked at the bottom of a widget; it shows whatever content it is given.
    /// </summary>
    public class WindowFooter : ContentControl
    {
    }
}
