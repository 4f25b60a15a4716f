/*
 * Raises one shared event when a letter or top-row digit key is released, with no modifier held,
 * inside any of three layout panel types. Class handlers registered by the lazily built single
 * instance route every such KeyUp through DoOnSymbolUp, which filters with IsValid.
 */
using System.Windows.Input;
using Platform.Wpf.Shared.Layout;

namespace Platform.Wpf.Shared.Controls.Utility
{
    public class SymbolInputListener
    {
        private static SymbolInputListener _instance;

        /// <summary>
        /// Handlers exist only after the first access to Instance, so key releases before then are
        /// not reported.
        /// </summary>
        public static SymbolInputListener Instance => _instance ?? (_instance = new SymbolInputListener());

        private SymbolInputListener()
        {
            System.Windows.EventManager.RegisterClassHandler(typeof(EquityLayoutPanel),
                Keyboard.KeyUpEvent, new KeyEventHandler(DoOnSymbolUp));

            System.Windows.EventManager.RegisterClassHandler(typeof(CryptoLayoutPanel),
                Keyboard.KeyUpEvent, new KeyEventHandler(DoOnSymbolUp));

            System.Windows.EventManager.RegisterClassHandler(typeof(FuturesLayoutPanel),
                Keyboard.KeyUpEvent, new KeyEventHandler(DoOnSymbolUp));
        }

        public event KeyEventHandler OnSymbolUp;

        public void DoOnSymbolUp(object sender, KeyEventArgs e)
        {
            if (IsValid(e.Key, e.KeyboardDevice.Modifiers))
            {
                OnSymbolUp?.Invoke(sender, e);
            }
        }

		//Check a-z,A~Z,0~9(number line)
        internal static bool IsValid(Key key, ModifierKeys modifiers)
        {
            // Shift counts here too, so Shift+A is rejected.
            if ((modifiers & (ModifierKeys.Alt | ModifierKeys.Control | ModifierKeys.Shift | ModifierKeys.Windows)) != ModifierKeys.None)
                return false;

            // Numpad digits fall outside D0 to D9 and are rejected.
            return (key >= Key.D0 && key <= Key.D9) || (key >= Key.A && key <= Key.Z);
        }
    }
}
