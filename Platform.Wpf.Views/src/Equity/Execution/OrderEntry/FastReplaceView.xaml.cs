/*
 * Shows the view model's order entry (symbol, side, order type, price and stop price) in a small
 * fixed-size popup window and closes that window when the view model asks. The constructor hooks
 * the view model's OnShow and OnClose events, which drive the popup's whole lifetime. Each Show
 * enables the price fields for the order type, colours the background by side, and wraps this
 * control in a new CustomWindow. When the window loses focus it closes, unless the global trading
 * setting KeepFastOrderEntryOpen is on.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DradaLix.Shared;
using Platform.Localization.Properties;
using Platform.Shared.Services;
using Platform.Wpf.Shared.Controls.Windows;
using ReactiveUI;
using System;
using System.Windows.Media;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.FastReplaceView;

namespace Platform.Wpf.Views.Equity.Execution.OrderEntry
{
    [Export(typeof(IViewFor<IFastReplaceViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class FastReplaceView : UserControl, IViewFor<IFastReplaceViewModel>
    {
        #region vars

        /// <summary>
        /// Set to a new window on each Show and null before the first one, which is why CloseWindow
        /// uses a null-conditional Close.
        /// </summary>
        private CustomWindow FastReplaceWindow { get; set; }

        private Thickness FastReplaceContentMargin { get; } = new Thickness(2, 0, 2, 0);

        public IFastReplaceViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // A value that is not an IFastReplaceViewModel throws InvalidCastException here.
            set => ViewModel = (IFastReplaceViewModel)value;
        }

        #endregion vars

        [ImportingConstructor]
        public FastReplaceView(IFastReplaceViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            this.DataContext = ViewModel;
            // IncrementStep is declared further down, but as a static readonly field it is
            // initialised before any instance constructor runs, so the step is 0.01 here.
            PriceCntrl.Increment = IncrementStep;
            ViewModel.OnClose += CloseWindow;
            ViewModel.OnShow += Show;
        }
        
        private void Show()
        {
            PriceControlEnablity(ViewModel.Entry.OrderType);

            // Only Buy is green; Sell, SellShort and any other side get red.
            Background = ViewModel.Entry.OrderSide == EquityOrderSide.Buy ? Brushes.Green : Brushes.Red;

            // A side outside these three cases leaves the text as it was.
            switch (ViewModel.Entry.OrderSide)
            {
                case EquityOrderSide.Buy:
                    BuyOrSellCntrl.Text = Platform.Localization.Properties.Resources.Buy;
                    break;

                case EquityOrderSide.Sell:
                    BuyOrSellCntrl.Text = Platform.Localization.Properties.Resources.Sell;
                    break;

                case EquityOrderSide.SellShort:
                    BuyOrSellCntrl.Text = "SSell";
                    break;
            }

            // Fixed at 400 by 115, not resizable and centred on screen; its language follows the
            // current culture.
            FastReplaceWindow = new CustomWindow
            {
                AllowsTransparency = false,
                Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
                Width = 400,
                Height = 115,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };
            FastReplaceWindow.SetButtonsVisibility();
            FastReplaceWindow.SetContent(this);

            // The side is interpolated as its enum name, so symbol XYZ with side Buy gives "XYZ
            // Buy " followed by the localized FastReplace text.
            FastReplaceWindow.SetCaption($"{ViewModel.Entry.Symbol} {ViewModel.Entry.OrderSide} " + Platform.Localization.Properties.Resources.FastReplace);

            FastReplaceWindow.SetContentMargin(FastReplaceContentMargin);

            // Deactivation closes the popup; Closing and Closed undo these subscriptions.
            FastReplaceWindow.Deactivated += KeepFastOrderEntryOpen;
            FastReplaceWindow.Closing += Closing;
            FastReplaceWindow.Closed += Closed;
            FastReplaceWindow.Show();
        }

        private void CloseWindow()
        {
            // Unhooking both events makes this instance one-shot: later OnShow raises no longer
            // open a window.
            ViewModel.OnClose -= CloseWindow;
            ViewModel.OnShow -= Show;
            FastReplaceWindow?.Close();
        }

        /// <summary>
        /// Stop enables only the stop price, Limit only the price, and Market neither; any other
        /// order type leaves both controls as they were.
        /// </summary>
        private void PriceControlEnablity(EquityOrderType orderType)
        {
            if (orderType == EquityOrderType.Stop)
            {
                PriceCntrl.IsEnabled = false;
                StpPriceCntrl.IsEnabled = true;
            }

            if (orderType == EquityOrderType.Limit)
            {
                PriceCntrl.IsEnabled = true;
                StpPriceCntrl.IsEnabled = false;
            }

            if (orderType == EquityOrderType.Market)
            {
                PriceCntrl.IsEnabled = false;
                StpPriceCntrl.IsEnabled = false;
            }
        }

        private void Closing(object sender, CancelEventArgs e)
        {
            // Detached here so that a deactivation raised while the window is closing does not
            // call Close on it again.
            FastReplaceWindow.Deactivated -= KeepFastOrderEntryOpen;
        }

        private void Closed(object sender, EventArgs e)
        {
            // Removing a handler that is already gone is a no-op, so repeating it is harmless;
            // this releases the window's references to this view.
            FastReplaceWindow.Deactivated -= KeepFastOrderEntryOpen;
            FastReplaceWindow.Closing -= Closing;
            FastReplaceWindow.Closed -= Closed;
        }

        private void KeepFastOrderEntryOpen(object sender, EventArgs e)
        {
            // The setting is read on every deactivation, so a change applies to the next focus
            // loss.
            if (GlobalSettingsManager.Instance.TradingSettings.KeepFastOrderEntryOpen)
                return;

            FastReplaceWindow.Close();
        }

        private static readonly decimal IncrementStep = 0.01m;
    }
}
