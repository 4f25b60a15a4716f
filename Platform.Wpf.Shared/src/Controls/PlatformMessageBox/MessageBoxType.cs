/*
 * Kinds of platform message box; default(MessageBoxType) is ConfirmationWithYesNo, the first
 * member.
 */
namespace Platform.Wpf.Shared.Controls.PlatformMessageBox
{
    public enum MessageBoxType
    {
        ConfirmationWithYesNo,
        ConfirmationWithYesNoCancel,
        Information,
        Error,
        Warning
    }
}
