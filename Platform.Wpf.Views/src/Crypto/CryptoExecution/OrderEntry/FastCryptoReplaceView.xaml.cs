/*
 * Shows a fast-replace form for an existing crypto order in a small standalone window, which opens
 * and closes on events from the view model. When the view model raises OnShow, the view sets its
 * color, side label and price-editor availability from the entry, then wraps itself in a new
 * window and shows it without blocking. When the view model raises OnClose, the view stops
 * listening and closes the window. Focus loss closes the window unless the global
 * KeepFastOrderEntryOpen trading setting is on. Each window's handlers are removed in two stages
 * as it closes.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.FastReplaceView;
using Platform.Shared.Services;
using Platform.Wpf.Shared.Controls.Windows;
using ReactiveUI;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using Platform.Wpf.Shared.Commands;
using System.ComponentModel;
using DradaLix.Shared;
using Platform.Localization.Properties;
using DradaLix.Platform.Models.ExecutionData;

namespace Platform.Wpf.Views.Crypto.CryptoExecution.OrderEntry
{
    [Export(typeof(IViewFor<IFastCryptoReplaceViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class FastCryptoReplaceView : UserControl, IViewFor<IFastCryptoReplaceViewModel>, IActivatableView
    {
        /// <summary>
        /// Stays null until Show first runs; each call then stores the window it just built.
        /// </summary>
        private CustomWindow FastReplaceWindow { get; set; }

        public IFastCryptoReplaceViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (IFastCryptoReplaceViewModel)value;
        }

        /// <summary>
        /// A margin of 2 on the left and right of this control inside the window, with none at the
        /// top or bottom.
        /// </summary>
        private readonly Thickness _fastReplaceContentMargin = new Thickness(2, 0, 2, 0);

        private static readonly decimal IncrementStep = 0.01m;

        [ImportingConstructor]
        public FastCryptoReplaceView(IFastCryptoReplaceViewModel viewModel)
        {
            this.InitializeComponent();

            // The same view model serves as the binding source and as the source of the events
            // that open and close the window.
            ViewModel = viewModel;
            DataContext = ViewModel;

            // The price editor's increment is set to 0.01 per step.
            PriceCntrl.Increment = IncrementStep;

            ViewModel.OnClose += CloseWindow;
            ViewModel.OnShow += Show;
        }

        private void Show()
        {
            PriceControlEnablity(ViewModel.Entry.OrderType);
            // Background treats every side other than Buy as red.
            Background = ViewModel.Entry.OrderSide == CryptoOrderSide.Buy ? Brushes.Green : Brushes.Red;

            // Only Buy and Sell set the label; any other side leaves its text unchanged.
            switch (ViewModel.Entry.OrderSide)
            {
                case CryptoOrderSide.Buy:
                    BuyOrSellCntrl.Text = Platform.Localization.Properties.Resources.Buy;
                    break;
                case CryptoOrderSide.Sell:
                    BuyOrSellCntrl.Text = Platform.Localization.Properties.Resources.Sell;
                    break;
            }

            FastReplaceWindow = new CustomWindow
            {
                AllowsTransparency = false,
                Language = System.Windows.Markup.XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
                Width = 400,
                Height = 115,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            FastReplaceWindow.SetButtonsVisibility();
            FastReplaceWindow.SetContent(this);
            // The caption uses the enum name of the side, for example "ETHUSD Sell " followed by
            // the localized fast-replace text.
            FastReplaceWindow.SetCaption($"{ViewModel.Entry.Symbol} {ViewModel.Entry.OrderSide} " + Platform.Localization.Properties.Resources.FastReplace);
            FastReplaceWindow.SetContentMargin(_fastReplaceContentMargin);
            // The deactivation handler is attached before Show, so focus loss can close the window
            // from the moment it first appears.
            FastReplaceWindow.Deactivated += KeepFastOrderEntryOpen;
            FastReplaceWindow.Closing += Closing;
            FastReplaceWindow.Closed += Closed;

            FastReplaceWindow.Show();
        }

        private void CloseWindow()
        {
            // Once detached, later OnShow or OnClose events no longer reach this view; the
            // null-conditional call allows OnClose to arrive before any window exists.
            ViewModel.OnClose -= CloseWindow;
            ViewModel.OnShow -= Show;
            FastReplaceWindow?.Close();
        }

        private void PriceControlEnablity(CryptoOrderType orderType)
        {
            // The three checks are independent: StopLimit enables the price and stop price
            // editors, Limit enables only the price editor, Market enables neither, and other
            // order types change nothing.
            if (orderType == CryptoOrderType.StopLimit)
            {
                PriceCntrl.IsEnabled = true;
                StpPriceCntrl.IsEnabled = true;
            }
            if (orderType == CryptoOrderType.Limit)
            {
                PriceCntrl.IsEnabled = true;
                StpPriceCntrl.IsEnabled = false;
            }
            if (orderType == CryptoOrderType.Market)
            {
                PriceCntrl.IsEnabled = false;
                StpPriceCntrl.IsEnabled = false;
            }
        }

        private void Closing(object sender, CancelEventArgs e)
        {
            // Removed as closing begins, so a deactivation raised while the window shuts does not
            // call Close on it again.
            FastReplaceWindow.Deactivated -= KeepFastOrderEntryOpen;
        }

        private void Closed(object sender, EventArgs e)
        {
            // Removes all three window handlers after the window has closed, letting the window
            // and this view part without references between them.
            FastReplaceWindow.Deactivated -= KeepFastOrderEntryOpen;
            FastReplaceWindow.Closing -= Closing;
            FastReplaceWindow.Closed -= Closed;
        }

        private void KeepFastOrderEntryOpen(object sender, EventArgs e)
        {
            // When the setting is on, the replace window ignores focus loss; when it is off, Close
            // starts the Closing and Closed sequence above.
            if (GlobalSettingsManager.Instance.TradingSettings.KeepFastOrderEntryOpen)
            {
                return;
            }

            FastReplaceWindow.Close();
        }
    }
}
