namespace Platform.Wpf.Shared.Controls.Utility
{
    using System.Windows.Controls;

    /// <summary>
    /// The strip docked at the bottom of a widget; it shows whatever content it is given.
    /// </summary>
    public class WindowFooter : ContentControl
    {
    }
}
