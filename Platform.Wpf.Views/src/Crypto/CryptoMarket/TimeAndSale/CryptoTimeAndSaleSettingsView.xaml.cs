/*
 * Hosts the crypto time-and-sale settings panel in its own modal window. MEF exports it as a
 * non-shared view for the settings view model. The constructor binds the view model as data
 * context and listens for its OnClosing event. Show builds a fixed-size dialog around this view
 * and blocks until that dialog closes, whether the user closes it or the view model raises
 * OnClosing. Dispose removes the OnClosing handler.
 */
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using Platform.Wpf.Shared.Constants;
using Platform.Wpf.Shared.Controls.Windows;
using Platform.Shared.Interfaces;
using Platform.Localization;
using Platform.ViewModels.ViewModels.Market.Crypto.TimeAndSale;
using ReactiveUI;
using Platform.Wpf.Shared;

namespace Platform.Wpf.Views.Crypto.CryptoMarket.TimeAndSale
{
    [Export(typeof(IViewFor<ICryptoTimeAndSaleSettingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CryptoTimeAndSaleSettingsView : IViewFor<ICryptoTimeAndSaleSettingsViewModel>
    {
        public ICryptoTimeAndSaleSettingsViewModel ViewModel { get; set; }
        /// <summary>
        /// The untyped accessor casts the object it is given, so a value of any other type throws
        /// InvalidCastException.
        /// </summary>
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (ICryptoTimeAndSaleSettingsViewModel)value; }

        /// <summary>
        /// A new window is created on each Show call, so OnClosing closes the window from the most
        /// recent call.
        /// </summary>
        private SettingsWindow SettingsWindow { get; set; }

        [ImportingConstructor]
        public CryptoTimeAndSaleSettingsView(ICryptoTimeAndSaleSettingsViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;
            DataContext = ViewModel;
            // The handler stays attached until Dispose removes it.
            SubscribeViewModelEvents();
        }

        private void SubscribeViewModelEvents()
        {
            ViewModel.OnClosing += OnClosing;
        }

        private void UnsubscribeViewModelEvents()
        {
            ViewModel.OnClosing -= OnClosing;
        }

        private void OnClosing()
        {
            SettingsWindow.Close();
        }

        public void Dispose()
        {
            UnsubscribeViewModelEvents();
        }

        public void Show()
        {
            // The window's Language is taken from the current culture so that WPF bindings format
            // numbers and text for the user's locale.
            SettingsWindow = new SettingsWindow
            {
                Width = 450,
                Height = 500,
                Language =
                    System.Windows.Markup.XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
            };

            SettingsWindow.SetContent(this);
            // ShowDialog blocks the caller until the window closes.
            SettingsWindow.ShowDialog();
        }
    }
}
