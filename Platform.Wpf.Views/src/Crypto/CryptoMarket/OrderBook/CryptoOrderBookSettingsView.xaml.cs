/*
 * Hosts the order book settings view model in a modal settings window and closes that window when
 * the view model asks to. MEF creates a new instance for each import, and the constructor binds
 * the view model as DataContext and subscribes to its OnClosing event. Show builds a fresh
 * fixed-size window centred on screen, puts this control in it and blocks in ShowDialog until the
 * window closes. Dispose detaches the OnClosing handler.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Markup;
using Platform.Localization;
using Platform.ViewModels.ViewModels.Market.Crypto.OrderBook;
using Platform.Wpf.Shared.Controls.Windows;
using Platform.Wpf.Shared.Interfaces;
using PropertyChanged;
using Reactive.Bindings;
using ReactiveUI;
using System.Windows.Controls;
using Platform.Localization.Extensions;
using Platform.Wpf.Shared.Helpers;

namespace Platform.Wpf.Views.Crypto.CryptoMarket.OrderBook {
    /// <summary>
    /// Interaction logic for CryptoOrderBookSettingsView.xaml
    /// </summary>
    [Export(typeof(IViewFor<ICryptoOrderBookSettingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CryptoOrderBookSettingsView : UserControl, IViewFor<ICryptoOrderBookSettingsViewModel> {
        #region Properties

        private SettingsWindow SettingsWindow { get; set; }
        public ICryptoOrderBookSettingsViewModel ViewModel { get; set; }
        /// <summary>
        /// The non-generic IViewFor property casts on set, so assigning an object of another type
        /// throws InvalidCastException.
        /// </summary>
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (ICryptoOrderBookSettingsViewModel)value; }
        #endregion

        #region Constructor

        [ImportingConstructor]
        public CryptoOrderBookSettingsView(ICryptoOrderBookSettingsViewModel viewModel) {
            InitializeComponent();
            ViewModel = viewModel;
            DataContext = ViewModel;
            SubscribeViewModelEvents();
        }

        #endregion

        #region View events

        private void SubscribeViewModelEvents() {
            ViewModel.OnClosing += OnClosing;
        }

        private void UnsubscribeViewModelEvents() {
            ViewModel.OnClosing -= OnClosing;
        }

        private void OnClosing() {
            // Closes the window that the latest Show call created, which lets ShowDialog in Show
            // return.
            SettingsWindow.Close();
        }

        public void Dispose() {
            UnsubscribeViewModelEvents();
        }

        #endregion

        public void Show() {
            // A new window is built on every call, so the property always refers to the latest
            // window, and that is the one OnClosing closes.
            SettingsWindow = new SettingsWindow {
                Width = 450,
                Height = 500,
                Language = XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag),
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };

            SettingsWindow.SetContent(this);
            SettingsWindow.ShowDialog();
        }
    }
}
