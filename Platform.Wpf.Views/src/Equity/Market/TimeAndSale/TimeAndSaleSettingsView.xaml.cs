/*
 * Shows the settings view model's editor in a modal SettingsWindow that is created anew on each
 * Show call, with this view as its content. When the view model raises OnClosing, the window
 * stored by the last Show is closed. Dispose removes that handler and is called by the
 * time-and-sale panel when it tears down. Show has to have run before OnClosing fires, because the
 * window reference is set only there.
 */
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Platform.Shared.Interfaces;
using Platform.Shared.Models.Grid;
using Platform.Shared.Settings.Market;
using Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale;
using Platform.Wpf.Shared.Controls.Windows;
using Platform.Wpf.Shared.Helpers;
using ReactiveUI;

namespace Platform.Wpf.Views.Equity.Market.TimeAndSale
{
    [Export(typeof(IViewFor<ITimeAndSaleSettingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TimeAndSaleSettingsView : IViewFor<ITimeAndSaleSettingsViewModel>, IActivatableView
    {
        [ImportingConstructor]
        public TimeAndSaleSettingsView(ITimeAndSaleSettingsViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            DataContext = ViewModel;
            SubscribeViewModelEvents();
        }

        private SettingsWindow SettingsWindow { get; set; }

        public ITimeAndSaleSettingsViewModel ViewModel { get; set; }
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (ITimeAndSaleSettingsViewModel)value; }

        #region View Model implementation
        private void SubscribeViewModelEvents()
        {
            // Lets the view model close the dialog, for example after its settings are accepted or
            // cancelled.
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
        #endregion

        /// <summary>
        ///     Unsubscribes of events.
        /// </summary>
        public void Dispose()
        {
            // Only detaches the OnClosing handler; the window and view model are left as they are.
            UnsubscribeViewModelEvents();
        }

        public void Show()
        {
            // A fixed 450 by 500, non-resizable window centered on screen, using the current
            // culture's language tag for formatting.
            SettingsWindow = new SettingsWindow
            {
                Width = 450d,
                Height = 500d,
                Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                VerticalAlignment = System.Windows.VerticalAlignment.Stretch
            };

            SettingsWindow.SetContent(this);
            // ShowDialog blocks the caller until the window closes, either through OnClosing or by
            // the user.
            SettingsWindow.ShowDialog();
        }
    }
}
