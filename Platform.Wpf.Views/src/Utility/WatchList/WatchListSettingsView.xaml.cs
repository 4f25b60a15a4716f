/*
 * Displays watch list settings in a modal, fixed-size window. MEF injects the view model into a
 * new instance for each import, and the view model becomes the DataContext. The constructor
 * subscribes to the view model's OnClosing event, which closes the window opened by the latest
 * Show call. Dispose removes that subscription, and the attach and detach are kept in a matched
 * pair of helpers.
 */
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using Platform.ViewModels.ViewModels.Utility.WatchList;
using Platform.Wpf.Shared.Controls.Windows;
using ReactiveUI;

namespace Platform.Wpf.Views.Utility.WatchList
{
    [Export(typeof(IViewFor<IWatchListSettingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class WatchListSettingsView : IViewFor<IWatchListSettingsViewModel>
    {
        /// <summary>
        /// Assigned in Show, and OnClosing closes whichever window this field holds.
        /// </summary>
        private SettingsWindow _settingsWindow;

        [ImportingConstructor]
        public WatchListSettingsView(IWatchListSettingsViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;

            DataContext = ViewModel;

            SubscribeViewModelEvents();
        }

        public IWatchListSettingsViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            set { ViewModel = (IWatchListSettingsViewModel) value; }
        }

        /// <summary>
        /// Attached once in the constructor, and Dispose is the only path that detaches it.
        /// </summary>
        private void SubscribeViewModelEvents()
        {
            ViewModel.OnClosing += OnClosing;
        }

        private void UnsubscribeViewModelEvents()
        {
            ViewModel.OnClosing -= OnClosing;
        }

        public void Dispose()
        {
            UnsubscribeViewModelEvents();
        }

        private void OnClosing()
        {
            _settingsWindow.Close();
        }

        public void Show()
        {
            // The window is 450 by 500 units, cannot be resized and opens centred, and Language
            // follows the current culture so bound values format by the user's locale.
            _settingsWindow = new SettingsWindow
            {
                Width = 450,
                Height = 500,
                Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };

            _settingsWindow.SetContent(this);

            // Blocks until the window closes.
            _settingsWindow.ShowDialog();
        }
    }
}
