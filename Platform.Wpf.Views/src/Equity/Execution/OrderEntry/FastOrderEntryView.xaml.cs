/*
 * Code-behind for a fast order entry popup that is created by MEF with its view model and shown in
 * a new `CustomWindow` whenever the view model raises `OnShow`. Hotkey commands registered in the
 * constructor edit the order in `ViewModel.Entry`: order type, price, shares and route. Price and
 * size steps come from the global trading settings, and numpad digits go through the injected
 * `NumpadInputManager`, whose `SizeChanged` event writes the share count back. `Show` captures the
 * active window, which `FastOrderEntry_Loaded` later reads to place the popup, and hooks window
 * events that `Closing` and `Closed` unhook again. `CloseWindow` detaches from the view model's
 * events, so a closed view no longer reacts to `OnShow`.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid.Themes;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Shared;
using DradaLix.Shared.Extensions;
using Platform.Shared.Models;
using Platform.Shared.Services;
using Platform.ViewModels.ViewModels.Auxiliaries;
using Platform.ViewModels.ViewModels.Execution;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.FastOrderView;
using Platform.Wpf.Resources.Columns.Helpers;
using Platform.Wpf.Shared.Controls.Windows;
using Platform.Wpf.Shared.Helpers;
using Platform.Wpf.Shared.HotKeys;
using Platform.Wpf.Shared.HotKeys.Commands;
using ReactiveUI;
using LocalizationResources = Platform.Localization.Properties.Resources;
using UserControl = System.Windows.Controls.UserControl;

namespace Platform.Wpf.Views.Equity.Execution.OrderEntry
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(IViewFor<IFastOrderEntryViewModel>))]
    public partial class FastOrderEntryView : IViewFor<IFastOrderEntryViewModel>
    {
        #region Fields

        /// <summary>
        /// Step used by the price spin editor's own up and down arrows; the price hotkeys use the
        /// tier values from settings instead.
        /// </summary>
        private const decimal IncrementStep = 0.01M;

        /// <summary>
        /// Null until the first `Show`, and replaced by a new window on every `Show`; `CloseWindow`
        /// uses `?.`, so closing before any show does nothing.
        /// </summary>
        private CustomWindow FastOrderEntryWindow { get; set; }

        private Thickness FastOrderEntryContentMargin { get; } = new(2, 0, 2, 0);

        /// <summary>
        /// Injected by the constructor; it combines numpad digits into a share count and reports
        /// the result through `SizeChanged`.
        /// </summary>
        private NumpadInputManager NumpadInputManager { get; set; }

        #endregion

        #region Properties

        public IFastOrderEntryViewModel ViewModel { get; set; }

        /// <summary>
        /// The setter casts, so assigning a non-null object that is not an
        /// `IFastOrderEntryViewModel` throws `InvalidCastException`.
        /// </summary>
        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (IFastOrderEntryViewModel)value;
        }

        #endregion

        #region Constructor

        #region ImportingConstructor

        [ImportingConstructor]
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        [SuppressMessage("Usage", "CC0031:Check for null before calling a delegate")]
        public FastOrderEntryView(IFastOrderEntryViewModel viewModel, NumpadInputManager numpadInputManager)
        {
            // `InitializeComponent` must run before `PriceCntrl` is touched below, because the
            // named XAML controls are only assigned there.
            InitializeComponent();
            InitializeHotKeys();

            ViewModel   = viewModel;
            DataContext = ViewModel;

            KeyDown += FastOrderEntryView_KeyDown!;

            PriceCntrl.Increment = IncrementStep;

            // The view opens and closes only in response to these view-model events; `CloseWindow`
            // removes both handlers again.
            ViewModel.OnClose += CloseWindow;
            ViewModel.OnShow  += Show;

            NumpadInputManager = numpadInputManager;

            // The lambda reads the `ViewModel` property each time it fires, so it updates
            // whichever view model is current. It is never unsubscribed.
            NumpadInputManager.SizeChanged += shares => { ViewModel.Entry.Shares = shares; };
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Space (while visible) and Escape close the popup, and Return (while visible) sends the
        /// order. For example, pressing Return while visible matches the outer case and then the
        /// inner Return case, so only `SendOrder` runs. Escape closes even when the view is not
        /// visible.
        /// </summary>
        private void FastOrderEntryView_KeyDown(object sender, KeyEventArgs e)
        {
            var key = e.Key;

            switch (key)
            {
                case Key.Space when IsVisible:
                case Key.Escape:
                case Key.Return when IsVisible :
                    switch (key)
                    {
                        case Key.Return when IsVisible :
                            ViewModel.SendOrder();
                            break;
                        default:
                            CloseWindow();
                            break;
                    }   
                    break;
            }
        }

        #region FastOrderEntry HotKeys

        /// <summary>
        /// Each command binding lives on this control, so a hotkey only acts while focus is inside
        /// the popup. Tier numbers 1 to 5 are passed on as keys into the settings' tier value
        /// collections.
        /// </summary>
        private void InitializeHotKeys()
        {
            CommandBindings.Add(new CommandBinding(PlatformCommands.FastOrderSetMarket, (_, _) => { SetButtonFocus(EquityOrderType.Market); }));

            CommandBindings.Add(new CommandBinding(PlatformCommands.FastOrderSetLimit, (_, _) => { SetButtonFocus(EquityOrderType.Limit); }));

            CommandBindings.Add(new CommandBinding(PlatformCommands.FastOrderSetStop, (_, _) => { SetButtonFocus(EquityOrderType.Stop); }));

            CommandBindings.Add(new CommandBinding(PlatformCommands.FastOrderSetStopLimit, (_, _) => { SetButtonFocus(EquityOrderType.StopLimit); }));

            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreasePriceTier1, (_, _) => { IncreasePrice(1); }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreasePriceTier2, (_, _) => { IncreasePrice(2); }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreasePriceTier3, (_, _) => { IncreasePrice(3); }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreasePriceTier4, (_, _) => { IncreasePrice(4); }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreasePriceTier5, (_, _) => { IncreasePrice(5); }));

            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreasePriceTier1, (_, _) => { DecreasePrice(1); }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreasePriceTier2, (_, _) => { DecreasePrice(2); }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreasePriceTier3, (_, _) => { DecreasePrice(3); }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreasePriceTier4, (_, _) => { DecreasePrice(4); }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreasePriceTier5, (_, _) => { DecreasePrice(5); }));

            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreaseSharesTier1, (_, _) => { IncreaseShares(1); }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreaseSharesTier2, (_, _) => { IncreaseShares(2); }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreaseSharesTier3, (_, _) => { IncreaseShares(3); }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreaseSharesTier4, (_, _) => { IncreaseShares(4); }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreaseSharesTier5, (_, _) => { IncreaseShares(5); }));

            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreaseSharesTier1, (_, _) => { DecreaseShares(1); }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreaseSharesTier2, (_, _) => { DecreaseShares(2); }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreaseSharesTier3, (_, _) => { DecreaseShares(3); }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreaseSharesTier4, (_, _) => { DecreaseShares(4); }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreaseSharesTier5, (_, _) => { DecreaseShares(5); }));

            // Routes can be cycled with this global command, and also with a per-view-model
            // gesture that `Show` adds when `HotKeyGesture` is set.
            CommandBindings.Add(new CommandBinding(PlatformCommands.FastOrderIterateRoutes, SetNextRoute));

            #region NumberPad
            // Each digit is handed to `NumpadInputManager`, which builds the share count and
            // raises `SizeChanged` to write it into `Entry.Shares`.
            CommandBindings.Add(new CommandBinding(PlatformCommands.NumPad0, (_, _) => { NumpadInputManager.SetShares(0); }));
            
            CommandBindings.Add(new CommandBinding(PlatformCommands.NumPad1, (_, _) => { NumpadInputManager.SetShares(1); }));
            
            CommandBindings.Add(new CommandBinding(PlatformCommands.NumPad2, (_, _) => { NumpadInputManager.SetShares(2); }));
            
            CommandBindings.Add(new CommandBinding(PlatformCommands.NumPad3, (_, _) => { NumpadInputManager.SetShares(3); }));
            
            CommandBindings.Add(new CommandBinding(PlatformCommands.NumPad4, (_, _) => { NumpadInputManager.SetShares(4); }));
            
            CommandBindings.Add(new CommandBinding(PlatformCommands.NumPad5, (_, _) => { NumpadInputManager.SetShares(5); }));
            
            CommandBindings.Add(new CommandBinding(PlatformCommands.NumPad6, (_, _) => { NumpadInputManager.SetShares(6); }));
            
            CommandBindings.Add(new CommandBinding(PlatformCommands.NumPad7, (_, _) => { NumpadInputManager.SetShares(7); }));
            
            CommandBindings.Add(new CommandBinding(PlatformCommands.NumPad8, (_, _) => { NumpadInputManager.SetShares(8); }));
            
            CommandBindings.Add(new CommandBinding(PlatformCommands.NumPad9, (_, _) => { NumpadInputManager.SetShares(9); }));
            #endregion
        }

        /// <summary>
        /// Moves focus to the `Confirm` button and switches the order type. The prices that the new
        /// type uses are reset to 0: Limit clears `Price`, Stop clears `StopPrice`, and StopLimit
        /// clears both. Market leaves both prices as they were.
        /// </summary>
        private void SetButtonFocus(EquityOrderType orderType)
        {
            Confirm.Focus();

            ViewModel.Entry.OrderType = orderType;

            if (orderType == EquityOrderType.Limit)
            {
                ViewModel.Entry.Price = 0;
            }

            if (orderType == EquityOrderType.Stop)
            {
                ViewModel.Entry.StopPrice = 0;
            }

            if (orderType == EquityOrderType.StopLimit)
            {
                ViewModel.Entry.Price = 0;
                ViewModel.Entry.StopPrice = 0;
            }
        }

        private void IncreasePrice(int tier)
        {
            // The tier number is used directly as the key or index into
            // `CommandsTiersPriceValues`.
            var increaseValue = GlobalSettingsManager.Instance.TradingSettings.CommandsTiersPriceValues[tier];

            var orderType = ViewModel.Entry.OrderType;

            // Only Limit moves `Price` and only Stop moves `StopPrice`. Market and StopLimit
            // orders are left unchanged. For example, a Limit price of 10.00 with a tier value of
            // 0.05 becomes 10.05.
            if (orderType == EquityOrderType.Limit)
            {
                ViewModel.Entry.Price = ViewModel.Entry.Price + increaseValue;
            }

            if (orderType == EquityOrderType.Stop)
            {
                ViewModel.Entry.StopPrice = ViewModel.Entry.StopPrice + increaseValue;
            }
        }

        /// <summary>
        /// Mirrors `IncreasePrice` with subtraction. The result is not clamped here, so repeated
        /// presses can drive the price below zero.
        /// </summary>
        private void DecreasePrice(int tier)
        {
            var decreaseValue = GlobalSettingsManager.Instance.TradingSettings.CommandsTiersPriceValues[tier];

            var orderType = ViewModel.Entry.OrderType;

            if (orderType == EquityOrderType.Limit)
            {
                ViewModel.Entry.Price = ViewModel.Entry.Price - decreaseValue;
            }

            if (orderType == EquityOrderType.Stop)
            {
                ViewModel.Entry.StopPrice = ViewModel.Entry.StopPrice - decreaseValue;
            }
        }

        /// <summary>
        /// Adds the tier's size step to `Shares` whatever the order type. For example, 100 shares
        /// with a tier value of 100 becomes 200.
        /// </summary>
        private void IncreaseShares(int tier)
        {
            var increaseValue = GlobalSettingsManager.Instance.TradingSettings.CommandsTiersSizeValues[tier];

            EquityOrderEntryModel equityOrderEntry = ViewModel.Entry;

            equityOrderEntry.Shares = equityOrderEntry.Shares + increaseValue;
        }

        /// <summary>
        /// Subtracts the tier's size step from `Shares`. As with price, no lower bound is applied
        /// in this method.
        /// </summary>
        private void DecreaseShares(int tier)
        {
            var decreaseValue = GlobalSettingsManager.Instance.TradingSettings.CommandsTiersSizeValues[tier];

            EquityOrderEntryModel equityOrderEntry = ViewModel.Entry;

            equityOrderEntry.Shares = equityOrderEntry.Shares - decreaseValue;
        }

        #endregion

        #region Methods

        private void Show()
        {
            // Price-field enablement is refreshed for the incoming order type before the window
            // appears.
            PriceControlEnablity();

            // Buy orders get a green background; every other side gets red.
            Background = ViewModel.Entry.OrderSide == EquityOrderSide.Buy ? Brushes.Green : Brushes.Red;

            BuyOrSellCntrl.Text = ViewModel.Entry.OrderSide == EquityOrderSide.Buy ? LocalizationResources.Buy : LocalizationResources.Sell;

            // The currently active window becomes the owner, so the popup centres on it. If no
            // window is active, the owner is null.
            var activeWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);

            _activeWindow = activeWindow!;

            // Only an exact `FloatingPaneWindow` records its `Top`; `FastOrderEntry_Loaded` uses
            // that value to place the popup above the floating pane.
            if (activeWindow?.GetType() == typeof(DevExpress.Xpf.Docking.Platform.FloatingPaneWindow))
                baseWindowHight = activeWindow.Top;

            // A fresh fixed-size window (400 by 115, not resizable) hosts this same control on
            // every show.
            FastOrderEntryWindow = new CustomWindow
            {
                AllowsTransparency = false,
                Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
                Width = 400,
                Height = 115,
                ResizeMode = ResizeMode.NoResize,
                Owner = activeWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            FastOrderEntryWindow.SetButtonsVisibility();
            FastOrderEntryWindow.SetContent(this);
            // The caption shows the symbol, the enum name of the side and the localized fast order
            // text.
            FastOrderEntryWindow.SetCaption($"{ViewModel.Entry.Symbol} {ViewModel.Entry.OrderSide} " + LocalizationResources.FastOrder);
            FastOrderEntryWindow.SetContentMargin(FastOrderEntryContentMargin);

            // The `Deactivated` handler closes the popup on focus loss unless the
            // `KeepFastOrderEntryOpen` setting is on.
            FastOrderEntryWindow.Deactivated += KeepFastOrderEntryOpen;
            FastOrderEntryWindow.Closing     += Closing;
            FastOrderEntryWindow.Closed      += Closed;

            if (FastOrderEntryWindow is not null)
                FastOrderEntryWindow.Show();

            // Focus goes to `Confirm` only after `Show`, once the content is inside a visible
            // window.
            Confirm.Focus();

            // The custom route gesture is parsed only when the view model supplies one.
            if (ViewModel.HotKeyGesture != null)
            {
                InitializeNextRouteHotKey();
            }
        }

        /// <summary>
        /// Unsubscribing first ensures that later `OnShow` or `OnClose` events from the view model
        /// no longer reach this instance. Closing the window then runs `Closing` and `Closed`.
        /// </summary>
        private void CloseWindow()
        {
            ViewModel.OnClose -= CloseWindow;
            ViewModel.OnShow  -= Show;

            FastOrderEntryWindow?.Close();
        }

        /// <summary>
        ///     Enables or disables price edit fields according to the selected order type
        /// </summary>
        private void PriceControlEnablity()
        {
            var orderType = ViewModel.Entry.OrderType;

            // Order types other than these four leave both flags as they are.
            switch (orderType)
            {
                case EquityOrderType.Market:
                    ViewModel.IsLimitPriceEditEnabled = ViewModel.IsStopPriceEditEnabled = false;
                    break;
                case EquityOrderType.Limit:
                    ViewModel.IsLimitPriceEditEnabled = true; 
                    ViewModel.IsStopPriceEditEnabled  = false;
                    break;
                case EquityOrderType.Stop:
                    ViewModel.IsStopPriceEditEnabled  = true; 
                    ViewModel.IsLimitPriceEditEnabled = false;
                    break;
                case EquityOrderType.StopLimit:
                    ViewModel.IsStopPriceEditEnabled = ViewModel.IsLimitPriceEditEnabled = true;
                    break;
            }
        }

        /// <summary>
        /// Removes every handler that `Show` attached, so the discarded window holds no references
        /// back to this view.
        /// </summary>
        private void Closed(object sender, EventArgs e)
        {
            FastOrderEntryWindow.Deactivated -= KeepFastOrderEntryOpen;
            FastOrderEntryWindow.Closing     -= Closing;
            FastOrderEntryWindow.Closed      -= Closed;
        }

        /// <summary>
        /// `Deactivated` is removed before the window finishes closing. Otherwise a deactivation
        /// raised during closing could call `Close` on a window that is already closing, which WPF
        /// rejects.
        /// </summary>
        private void Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            FastOrderEntryWindow.Deactivated -= KeepFastOrderEntryOpen;
        }

        /// <summary>
        /// Closes the popup when it loses activation, unless the trading settings ask to keep it
        /// open.
        /// </summary>
        private void KeepFastOrderEntryOpen(object sender, EventArgs e)
        {
            if (!GlobalSettingsManager.Instance.TradingSettings.KeepFastOrderEntryOpen)
            {
                FastOrderEntryWindow.Close();
            }
        }

        /// <summary>
        /// Creates a new `RoutedCommand` on each call and wires it to `SetNextRoute`. The key
        /// binding and command binding are added only when the gesture text parses.
        /// </summary>
        private void InitializeNextRouteHotKey()
        {
            var iterateRoutesCommand = new RoutedCommand();

            var customCommandBinding = new CommandBinding(iterateRoutesCommand, SetNextRoute);

            if (TryParseHotKeyGesture(ViewModel.HotKeyGesture, iterateRoutesCommand, out KeyBinding customKeyBinding))
            {

                InputBindings.Add(customKeyBinding!);
                CommandBindings.Add(customCommandBinding);
            }
        }

        /// <summary>
        /// Splits the text on `+`. All parts but the last must be modifiers, and the last must name
        /// a `Key`. For example, "Ctrl+Shift+D" gives `Control | Shift` with key D. "D" alone has
        /// one part and fails, as does any text with more than three modifiers. Parts are trimmed,
        /// so "Ctrl + D" also works.
        /// </summary>
        private bool TryParseHotKeyGesture(string hotKeyGestureText, RoutedCommand iterateRouteCommand, out KeyBinding keyBinding)
        {
            keyBinding = null;

            var routeHotKeyElements = hotKeyGestureText.Split('+');

            // Allow at least 2 and max 4 elements, for example: { "Ctrl", "Shift", "D" }
            if (routeHotKeyElements.Length is < 2 or > 4)
                return false;

            var modifiers = ModifierKeys.None;

            for (var i = 0; i < routeHotKeyElements.Length - 1; i++)
            {
                if (!TryParseModifier(routeHotKeyElements[i].Trim(), out var modifier))
                    return false;

                modifiers |= modifier;
            }

            // `Enum.TryParse` here is case-sensitive and also accepts numeric strings as `Key`
            // values.
            if (!Enum.TryParse(routeHotKeyElements[routeHotKeyElements.Length - 1].Trim(), out Key key))
                return false;

            var gesture = new KeyGesture(key, modifiers);

            keyBinding = new KeyBinding(iterateRouteCommand, gesture);

            return true;
        }

        /// <summary>
        /// Only the exact strings "Ctrl", "Alt" and "Shift" are accepted; anything else, including
        /// other casing, yields `None` and false.
        /// </summary>
        private bool TryParseModifier(string modifier, out ModifierKeys result)
        {
            switch (modifier)
            {
                case "Ctrl":
                    result = ModifierKeys.Control;
                    break;
                case "Alt":
                    result = ModifierKeys.Alt;
                    break;
                case "Shift":
                    result = ModifierKeys.Shift;
                    break;
                default:
                    result = ModifierKeys.None;
                    break;
            }

            return result != ModifierKeys.None;
        }

        private void SetNextRoute(object sender, ExecutedRoutedEventArgs e)
        {
            // Only selected routes take part, and they keep their list order. A null or empty list
            // leaves the destination unchanged.
            List<RouteToIterate> selectedRoutes = ViewModel.RoutesToIterate?
                .Where(route => route.IsSelected)
                .ToList();

            if (selectedRoutes is null || selectedRoutes.Count == 0)
                return;

            // If the current destination matches no selected route, the lookup returns null,
            // `IndexOf` gives -1, and the code below picks the first route.
            var routeIndex = selectedRoutes.IndexOf(selectedRoutes.FirstOrDefault(x => x.Route == ViewModel.Entry.Destination)!);

            // For example, with selected routes A, B and C: a destination of C (index 2) wraps to
            // A, and B advances to C. With a single selected route, the destination stays on that
            // route.
            if (routeIndex == selectedRoutes.Count - 1)
            {
                // In case we were on last element in the list, start back at the first element
                ViewModel.Entry.Destination = selectedRoutes[0].Route;
            }
            else
            {
                ViewModel.Entry.Destination = selectedRoutes[routeIndex + 1].Route;
            }
        }
        #endregion

        #region Event Handlers

        private void OrderTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps the price fields' enabled state in step with the order type chosen in the
            // combo box.
            PriceControlEnablity();
        }

        /// <summary>
        /// Set by `Show` only when the active window is a floating pane; `FastOrderEntry_Loaded`
        /// reads it only in that same case.
        /// </summary>
        private double baseWindowHight { get; set; }
        private Window _activeWindow   { get; set; }

        /// <summary>
        /// When the owner is a floating pane, the popup is placed so its bottom edge sits at the
        /// pane's top. For example, a pane at Top 500 and a popup height of 115 give Top 385. A
        /// pane at Top 80 is less than 115, so the popup goes to Top 0.
        /// </summary>
        private void FastOrderEntry_Loaded(object sender, RoutedEventArgs e)
        {
            // This returns the `CustomWindow` created in `Show` that now hosts the control.
            var thisWindow = Window.GetWindow(this);

            if (thisWindow is not null && _activeWindow?.GetType() == typeof(DevExpress.Xpf.Docking.Platform.FloatingPaneWindow))
            {
                if (baseWindowHight < thisWindow.Height)
                {
                    thisWindow.Top = 0;
                }

                else
                    thisWindow.Top = baseWindowHight - thisWindow.Height;
            }
        }

        #endregion

        #endregion

    }
}
