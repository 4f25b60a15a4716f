/*
 * Code-behind for the board view's settings dialog, exported through MEF as a new instance per
 * import. Each Show builds a new fixed-size SettingsWindow, puts this view inside it and shows it
 * modally; the view model's OnClosing event closes that window. Dispose only detaches the
 * OnClosing handler.
 */
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Platform.Localization.Properties;
using Platform.ViewModels.ViewModels.Market.Equity.BoardView;
using Platform.Wpf.Shared.Controls.Windows;
using ReactiveUI;

namespace Platform.Wpf.Views.Equity.Market.BoardView
{
    [Export(typeof(IViewFor<IBoardViewSettingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class BoardViewSettingsView : IViewFor<IBoardViewSettingsViewModel>
    {
        /// <summary>
        /// Null until Show runs and replaced on every call; OnClosing before any Show would
        /// dereference null.
        /// </summary>
        private SettingsWindow _settingsWindow;

        public IBoardViewSettingsViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (IBoardViewSettingsViewModel)value;
        }

        [ImportingConstructor]
        public BoardViewSettingsView(IBoardViewSettingsViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;
            DataContext = ViewModel;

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

        /// <summary>
        /// Called during BoardView teardown; it does not close an open window.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeViewModelEvents();
        }

        /// <summary>
        /// Closing the window ends the ShowDialog call in Show.
        /// </summary>
        private void OnClosing()
        {
            _settingsWindow.Close();
        }

        public void Show()
        {
            // A non-resizable 450 by 500 window, centred on screen, whose XAML language follows
            // the current culture so bound values use its formats.
            _settingsWindow = new SettingsWindow
            {
                Width = 450.0,
                Height = 500.0,
                Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };

            _settingsWindow.SetContent(this);
            // Blocks the caller until the window closes.
            _settingsWindow.ShowDialog();
        }
    }
}
