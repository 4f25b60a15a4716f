/*
 * Shows a fast-entry form for a crypto order in its own small window, and the view model decides
 * when that window opens and closes. When the view model raises OnShow, the view colors and labels
 * itself by the entry's side, enables price editors by order type, and opens a new window around
 * itself. When it raises OnClose, the view detaches from the view model and closes the window.
 * While the window is open, losing focus closes it unless the global KeepFastOrderEntryOpen
 * trading setting is on.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.FastOrderView;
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
    [Export(typeof(IViewFor<IFastCryptoOrderEntryViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class FastCryptoOrderEntryView : UserControl, IViewFor<IFastCryptoOrderEntryViewModel>, IActivatableView
    {
        /// <summary>
        /// Null until the first Show; each Show stores a newly built window here.
        /// </summary>
        private CustomWindow FastOrderEntryWindow { get; set; }

        public IFastCryptoOrderEntryViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (IFastCryptoOrderEntryViewModel)value;
        }

        /// <summary>
        /// Leaves a margin of 2 on the left and right of this control inside the window, and none
        /// above or below.
        /// </summary>
        private readonly Thickness _fastOrderEntryContentMargin = new Thickness(2, 0, 2, 0);

        private static readonly decimal IncrementStep = 0.01m;

        [ImportingConstructor]
        public FastCryptoOrderEntryView(IFastCryptoOrderEntryViewModel viewModel)
        {
            this.InitializeComponent();

            // The view model is also the XAML binding source, and its OnShow and OnClose events
            // are the only triggers for opening or closing the window.
            ViewModel = viewModel;
            DataContext = ViewModel;

            // Each step of the price editor changes its value by 0.01.
            PriceCntrl.Increment = IncrementStep;

            ViewModel.OnClose += CloseWindow;
            ViewModel.OnShow += Show;
        }

        private void Show()
        {
            // Before the window appears, the order type decides which price editors accept input;
            // any side other than Buy gets a red background and the Sell label.
            PriceControlEnablity(ViewModel.Entry.OrderType);
            Background = ViewModel.Entry.OrderSide == CryptoOrderSide.Buy ? Brushes.Green : Brushes.Red;
            BuyOrSellCntrl.Text = ViewModel.Entry.OrderSide == CryptoOrderSide.Buy ? Platform.Localization.Properties.Resources.Buy : Platform.Localization.Properties.Resources.Sell;

            FastOrderEntryWindow = new CustomWindow
            {
                AllowsTransparency = false,
                Language = System.Windows.Markup.XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
                Width = 400,
                Height = 115,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            FastOrderEntryWindow.SetButtonsVisibility();
            FastOrderEntryWindow.SetContent(this);
            // The side is written by its enum name, so a Buy on BTCUSD gives the caption "BTCUSD
            // Buy " followed by the localized fast-order text.
            FastOrderEntryWindow.SetCaption($"{ViewModel.Entry.Symbol} {ViewModel.Entry.OrderSide} " + Platform.Localization.Properties.Resources.FastOrder);
            FastOrderEntryWindow.SetContentMargin(_fastOrderEntryContentMargin);
            // Handlers are attached only after the window is fully set up; Closing and Closed
            // remove them again.
            FastOrderEntryWindow.Deactivated += KeepFastOrderEntryOpen;
            FastOrderEntryWindow.Closing += Closing;
            FastOrderEntryWindow.Closed += Closed;

            FastOrderEntryWindow.Show();
        }

        private void CloseWindow()
        {
            // Unsubscribing first stops a later OnShow from reopening a window after this view is
            // closed; the null check covers a close before any Show.
            ViewModel.OnClose -= CloseWindow;
            ViewModel.OnShow -= Show;
            FastOrderEntryWindow?.Close();
        }

        private void PriceControlEnablity(CryptoOrderType orderType)
        {
            // StopLimit enables both editors, Limit enables only the price, and Market enables
            // neither; any other order type leaves both editors as they were.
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

        private void Closed(object sender, EventArgs e)
        {
            // Detaches all three handlers from the closed window so it keeps no references back to
            // this view.
            FastOrderEntryWindow.Deactivated -= KeepFastOrderEntryOpen;
            FastOrderEntryWindow.Closing -= Closing;
            FastOrderEntryWindow.Closed -= Closed;
        }

        private void Closing(object sender, CancelEventArgs e)
        {
            // Dropping the deactivation handler once closing starts stops a focus loss during the
            // close from calling Close again.
            FastOrderEntryWindow.Deactivated -= KeepFastOrderEntryOpen;
        }

        private void KeepFastOrderEntryOpen(object sender, EventArgs e)
        {
            // With the setting on, the window stays open when another window takes focus;
            // otherwise focus loss closes it, which then runs Closing and Closed.
            if (GlobalSettingsManager.Instance.TradingSettings.KeepFastOrderEntryOpen)
            {
                return;
            }

            FastOrderEntryWindow.Close();
        }
    }
}
