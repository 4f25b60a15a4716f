/*
 * Text pieces for building hotkey labels: each modifier prefix ends in " + ", so "Ctrl + " +
 * "Shift + " + "S" gives "Ctrl + Shift + S".
 */
namespace Platform.Wpf.Shared.Constants
{
    public static class HotkeysConstants
    {
        public static readonly string Ctrl = "Ctrl + ";
        public static readonly string Shift = "Shift + ";
        public static readonly string Alt = "Alt + ";
        public static readonly string Key = "Key";
        public static readonly string Gesture = "Gesture";
    }
}
