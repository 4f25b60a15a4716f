/*
 * A small popup window that collects a symbol typed while certain views have focus, and reports it
 * with a trading type through OnSymbolEntered when Enter is pressed. Keys come from the window's
 * own KeyDown and KeyUp and from SymbolInputListener.Instance.OnSymbolUp. OnKeyInput sets the
 * trading type from the sender, drops keys pressed with modifiers and keys from excluded views,
 * then hands the key to one of two handlers chosen by a global setting. Initialize must set
 * DockManager before keys arrive from non-window senders, because ShouldSymbolBeRead and
 * CalculateLocation dereference it. KeyBoardHelper turns a WPF key into the character that the
 * active keyboard layout produces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Platform;
using ReactiveUI;
using Platform.Shared.Constants;
using Platform.Shared.Enums;
using Platform.Shared.Services;
using Platform.Wpf.Shared.Layout;

namespace Platform.Wpf.Shared.Controls.Utility
{
    public partial class SymbolInputView
    {
        /// <summary>
        /// Raised only from DoOnEnter, and only with non-empty text and the ViewType last set by
        /// OnKeyInput.
        /// </summary>
        public event Action<string, TradingType> OnSymbolEntered;

        /// <summary>
        /// Set by ShowView and HideView so OnLostKeyboardFocus can skip focus loss while hidden;
        /// the key handlers check WPF's IsVisible instead.
        /// </summary>
        private bool _isVisible;
        private IDisposable _disposable;
        private DockLayoutManager DockManager { get; set; }
        /// <summary>
        /// Keeps its previous value when the sender is not one of the three panel types, and starts
        /// at the enum's default.
        /// </summary>
        private TradingType ViewType { get; set; }

        public async Task Initialize(DockLayoutManager dockManager)
        {
            // Assigned on the dispatcher thread; the returned task completes once the assignment
            // has run.
            await Dispatcher.InvokeAsync(() => DockManager = dockManager);
        }

        public SymbolInputView()
        {
            InitializeComponent();

            LostKeyboardFocus += OnLostKeyboardFocus;
            // Keys from other windows and panels arrive through the shared listener with those as
            // sender, which is what lets the popup open over them.
            SymbolInputListener.Instance.OnSymbolUp += OnKeyInput;
            KeyDown += OnKeyInput;
            KeyUp += OnKeyUp;

            // In layout-ignoring mode the box is read-only, so its text changes only through
            // KeyboardLayoutIgnore; otherwise the box takes typed characters itself. The
            // subscription is disposed in the Closed handler.
            _disposable = GlobalSettingsManager.Instance.ViewSettingsUpdated.ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(settings =>
                {
                    SymbolInput.IsReadOnly = settings.IgnoreKeyboardLayoutForSymbolInput;
                });

            ResizeMode = ResizeMode.NoResize;
        }

        public void ShowInput()
        {
            ShowView();
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            // Only Back and Delete are forwarded on release; all other keys reach OnKeyInput
            // through KeyDown or the listener.
            if (e.Key == Key.Back || e.Key == Key.Delete) OnKeyInput(sender, e);
        }

        private void OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Focus changes while hidden must not clear text or hide again.
            if (!_isVisible) return;

            SymbolInput.Text = string.Empty;
            HideView();
        }

        private void OnKeyInput(object sender, KeyEventArgs keyEventArgs)
        {
            if (sender is EquityLayoutPanel) ViewType = TradingType.Market;
            if (sender is CryptoLayoutPanel) ViewType = TradingType.Cryptocurrencies;
            if (sender is FuturesLayoutPanel) ViewType = TradingType.Futures;

            // Any held modifier, Shift included, stops the key here so that shortcuts never start
            // or edit a symbol.
            if (Keyboard.Modifiers != ModifierKeys.None) return;
            if (!ShouldSymbolBeRead(sender)) return;

            if (GlobalSettingsManager.Instance.ViewSettings.IgnoreKeyboardLayoutForSymbolInput)
                KeyboardLayoutIgnore(sender, keyEventArgs);
            else
                NotKeyboardLayoutIgnore(sender, keyEventArgs);
        }

        private void KeyboardLayoutIgnore(object sender, KeyEventArgs keyEventArgs)
        {
            void DoOnBack()
            {
                if (string.IsNullOrWhiteSpace(SymbolInput.Text)) return;
                SymbolInput.Text = SymbolInput.Text.Remove(SymbolInput.Text.Length - 1);
            }

            // Key.A has the name "A" and is appended as is. Key.D1 has the name "D1", maps to
            // '\0', and its layout character '1' is not in SpecialChars, so it is ignored.
            // Key.OemMinus follows the same path, but its layout character '-' is allowed and
            // appended.
            void DoOnVisible(KeyEventArgs keyEventArgs1)
            {
                var key = keyEventArgs1.Key.ToString();
                var stringChar = GetCharFromString(key);
                var specialChar = '\0';

                if (!RegisteredChars.Contains(stringChar))
                {
                    specialChar = KeyBoardHelper.GetCharFromKey(keyEventArgs.Key);
                    if (!SpecialChars.Contains(specialChar)) return;
                }

                if (key.Length == 1) SymbolInput.Text += stringChar;
                else SymbolInput.Text += specialChar;
            }

            // When hidden, Enter, Escape and Back fall through to DoOnInVisible, which ignores
            // them because their key names are longer than one character.
            switch (keyEventArgs.Key)
            {
                case Key.Enter:
                    if (IsVisible)
                    {
                        DoOnEnter();
                        return;
                    }
                    break;
                case Key.Escape:
                    if (IsVisible)
                    {
                        DoOnEscape();
                        return;
                    }
                    break;
                case Key.Back:
                    if (IsVisible)
                    {
                        DoOnBack();
                        return;
                    }
                    break;
            }

            if (IsVisible) DoOnVisible(keyEventArgs);
            else DoOnInVisible(sender, keyEventArgs);
        }

        private void NotKeyboardLayoutIgnore(object sender, KeyEventArgs keyEventArgs)
        {
            // The culture name must contain "en": "en-US" passes, "de-DE" returns here.
            if (!System.Windows.Forms.InputLanguage.CurrentInputLanguage.Culture.Name.Contains("en")) return;

            switch (keyEventArgs.Key)
            {
                case Key.Enter:
                    if (IsVisible)
                    {
                        DoOnEnter();
                        return;
                    }
                    break;
                case Key.Escape:
                    if (IsVisible)
                    {
                        DoOnEscape();
                        return;
                    }
                    break;
            }
            // While visible, ordinary keys are left to the editable text box, which receives them
            // directly.
            if (!IsVisible) DoOnInVisible(sender, keyEventArgs);
        }

        private void DoOnEnter()
        {
            // Pressing Enter on empty text still closes the popup, but raises nothing.
            if (SymbolInput.Text.Length > 0) OnSymbolEntered?.Invoke(SymbolInput.Text, ViewType);

            SymbolInput.Text = string.Empty;
            HideView();
        }

        private void DoOnEscape()
        {
            SymbolInput.Text = string.Empty;
            HideView();
        }

        private char GetCharFromString(string stringKey)
        {
            // Multi-character names such as "Back" or "D1" give '\0', which is never in
            // RegisteredChars, so callers reject them.
            if (stringKey.Length != 1 || string.IsNullOrWhiteSpace(stringKey)) return '\0';

            return stringKey[0];
        }

        private void DoOnInVisible(object sender, KeyEventArgs keyEventArgs)
        {
            var key = keyEventArgs.Key.ToString();
            var keyChar = GetCharFromString(key);

            // Only the letters A–Z open the popup; that letter becomes the initial text, and the
            // caret goes after it so further typing appends.
            if (!RegisteredChars.Contains(keyChar)) return;

            SymbolInput.Text = keyChar.ToString();
            SymbolInput.CaretIndex = 1;

            var point = CalculateLocation(sender);
            Top = point.Y;
            Left = point.X;

            ShowView();
            SymbolInput.Focus();
        }

        private bool ShouldSymbolBeRead(object sender)
        {
            // A top-level window other than a floating pane counts only when its Uid names a watch
            // list; dock items count unless their name contains an excluded view name.
            if (sender is Window window && window is not FloatingPaneWindow)
            {
                var windowType = window.Uid;
                return (
                    string.Equals(windowType, ViewsNames.WatchList.ToString())
                ||
                string.Equals(windowType, ViewsNames.WatchListAdvanced.ToString())
                );
            }

            // Returns false when neither the dock item nor the layout item is active, so
            // CalculateLocation always has one of them.
            if (DockManager.ActiveDockItem == null && DockManager.ActiveLayoutItem == null) return false;

            var name = DockManager.ActiveDockItem != null ? DockManager.ActiveDockItem.Name : DockManager.ActiveLayoutItem.Name;
            return !ModulesNames.Any(moduleName => name.Contains(moduleName.ToString()));
        }

        private Point CalculateLocation(object sender)
        {
            Point point;
            Size size;

            if (sender is Window window && window is not FloatingPaneWindow)
            {
                // PointFromScreen of the screen origin gives the element's negated screen
                // position, so negating it yields the top-left. Without scaling, an 800x600
                // element at (300,200) and a 200x40 popup give X = 300+400-100 = 600 and Y =
                // 200+300-20 = 480.
                point = window.PointFromScreen(new Point());
                size = new Size(window.Width, window.Height);
            }
            else
            {
                // Falls back to ActiveLayoutItem, since ShouldSymbolBeRead can pass on it
                // alone.
                var item = DockManager.ActiveDockItem ?? DockManager.ActiveLayoutItem;
                point = ((Visual)item).PointFromScreen(new Point());
                size = item.LayoutSize;
            }

            return new Point
            {
                X = -point.X + (Math.Floor(size.Width / 2) - Math.Floor(Width / 2)),
                Y = -point.Y + (Math.Floor(size.Height / 2) - Math.Floor(Height / 2))
            };
        }

        private void HideView()
        {
            // The flag is cleared before Hide, so any LostKeyboardFocus raised while hiding
            // returns early.
            _isVisible = false;
            Hide();
        }

        private void ShowView()
        {
            Show();
            _isVisible = true;
        }

        /// <summary>
        /// Views in which typing must not open the popup; they are matched as substrings of the
        /// active item's name.
        /// </summary>
        private static List<ViewsNames> ModulesNames { get; } = new()
        {
            ViewsNames.AlgoStateMetrics,
            ViewsNames.AlgoBrokerMetrics,
            ViewsNames.AlgoTradeMetrics,
            ViewsNames.Quotes,
            ViewsNames.TimeSales,
            ViewsNames.AdvancedTicket,
            ViewsNames.FuturesTicket,
            ViewsNames.DepthOfMarket,
            ViewsNames.TimeSalesCourse,
            ViewsNames.TickChart,
            ViewsNames.CryptoTimeSales,
            ViewsNames.SimpleTicket,
            ViewsNames.VenuesMonitoring,
            ViewsNames.VenuesStatistics,
            ViewsNames.VenuesState,
            ViewsNames.SimpleChart,
            ViewsNames.AdvancedChart
        };

        private static char[] RegisteredChars { get; } = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
        /// <summary>
        /// Characters accepted from the keyboard layout when the key name is not a single letter.
        /// </summary>
        private static char[] SpecialChars { get; } = @"\/-.".ToCharArray();

        /// <summary>
        /// Detaches from the shared listener, which would otherwise keep calling into this closed
        /// window, and disposes the settings subscription.
        /// </summary>
        private void SymbolInputView_OnClosed(object sender, EventArgs e)
        {
            LostKeyboardFocus -= OnLostKeyboardFocus;
            SymbolInputListener.Instance.OnSymbolUp -= OnKeyInput;
            KeyUp -= OnKeyUp;
            KeyDown -= OnKeyInput;

            _disposable?.Dispose();
        }
    }

    public static class KeyBoardHelper
    {
        /// <summary>
        /// Only MAPVK_VK_TO_VSC is used, to get the scan code that ToUnicode needs.
        /// </summary>
        public enum MapType : uint
        {
            MAPVK_VK_TO_VSC = 0x0,
            MAPVK_VSC_TO_VK = 0x1,
            MAPVK_VK_TO_CHAR = 0x2,
            MAPVK_VSC_TO_VK_EX = 0x3,
        }

        [DllImport("user32.dll")]
        public static extern int ToUnicode(uint wVirtKey, uint wScanCode, byte[] lpKeyState,
            [Out, MarshalAs(UnmanagedType.LPWStr)]
            StringBuilder pwszBuff, int cchBuff, uint wFlags);

        [DllImport("user32.dll")]
        public static extern bool GetKeyboardState(byte[] lpKeyState);

        [DllImport("user32.dll")]
        public static extern uint MapVirtualKey(uint uCode, MapType uMapType);

        /// <summary>
        /// Uses the current keyboard state with flags 0. It returns ' ' when ToUnicode yields no
        /// character (0) or a dead key (-1), and the first character when it yields one or more.
        /// The callers ignore ' ' because it is not in SpecialChars.
        /// </summary>
        public static char GetCharFromKey(Key key)
        {
            char ch = ' ';

            var virtualKey = KeyInterop.VirtualKeyFromKey(key);
            var keyboardState = new byte[256];
            GetKeyboardState(keyboardState);

            var scanCode = MapVirtualKey((uint) virtualKey, MapType.MAPVK_VK_TO_VSC);
            var stringBuilder = new StringBuilder(2);
            switch (ToUnicode((uint) virtualKey, scanCode, keyboardState, stringBuilder, stringBuilder.Capacity, 0))
            {
                case -1:
                    break;
                case 0:
                    break;
                case 1:
                    ch = stringBuilder[0];
                    break;
                default:
                    ch = stringBuilder[0];
                    break;
            }

            return ch;
        }
    }
}
