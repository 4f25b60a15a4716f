/*
 * Builds a text label for a pressed key combination and decides whether a key plus modifiers may
 * serve as a hot key. Modifier state comes from the live Keyboard.Modifiers, not from the event
 * arguments.
 */
using System.Text;
using System.Windows.Input;
using Platform.Wpf.Shared.Constants;

namespace Platform.Wpf.Shared.Helpers
{
    public static class HotKeyHelper
    {
        public static StringBuilder CreateHotKey(KeyEventArgs keyEventArgs)
        {
            // With Alt held, WPF reports Key.System and puts the real key in SystemKey.
            var key = keyEventArgs.Key == Key.System ? keyEventArgs.SystemKey : keyEventArgs.Key;

            if (key == Key.LeftShift || key == Key.RightShift || key == Key.LeftCtrl || key == Key.RightCtrl ||
                key == Key.LeftAlt || key == Key.RightAlt || key == Key.LWin || key == Key.RWin)
            {
                // A modifier pressed on its own produces no hot key, so callers must handle a null
                // result.
                return null;
            }

            var hotKey = new StringBuilder();

            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                hotKey.Append(HotkeysConstants.Ctrl);
            }
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
            {
                hotKey.Append(HotkeysConstants.Shift);
            }
            if ((Keyboard.Modifiers & ModifierKeys.Alt) != 0)
            {
                hotKey.Append(HotkeysConstants.Alt);
            }
            // Modifiers always come first in Ctrl, Shift, Alt order, then the key's enum name;
            // e.g. Ctrl+Shift+F5 gives the Ctrl and Shift constants followed by "F5".
            hotKey.Append(key);

            return hotKey;
        }

        public static bool IsHotKeyValid(Key key, ModifierKeys modifiers)
        {
            // Function keys and the numpad range, NumPad0 through Divide, are accepted even with
            // no modifier.
            if ((key >= Key.F1 && key <= Key.F24)
                || (key >= Key.NumPad0 && key <= Key.Divide))
            {
                return true;
            }

            if ((modifiers & (ModifierKeys.Control | ModifierKeys.Alt | ModifierKeys.Shift | ModifierKeys.Windows)) != 0)
            {
                if (key == Key.LWin || key == Key.RWin || key == Key.LeftCtrl
                    || key == Key.RightCtrl || key == Key.LeftAlt || key == Key.RightAlt)
                {
                    return false;
                }

                return true;
            }

            // With no modifier, plain digits and letters are rejected and any other key is
            // accepted.
            if ((key >= Key.D0 && key <= Key.D9)
                || (key >= Key.A && key <= Key.Z))
            {
                return false;
            }

            return true;
        }
    }
}
