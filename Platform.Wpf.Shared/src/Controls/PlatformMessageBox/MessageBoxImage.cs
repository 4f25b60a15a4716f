/*
 * Icon choices for the platform message box; default(MessageBoxImage) is Warning.
 */
namespace Platform.Wpf.Shared.Controls.PlatformMessageBox
{
    public enum MessageBoxImage
    {
        Warning,
        Question,
        Information,
        Error,
        None,
    }
}
