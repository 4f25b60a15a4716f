/*
 * Hosts a tickers settings view model in a modal, fixed-size window. MEF builds a new instance for
 * each import and injects the view model. Show wraps the view in a fresh SettingsWindow and blocks
 * in ShowDialog, and the view model's OnClosing event closes that window. Dispose detaches the
 * handler, so the view model no longer holds a reference to this view.
 */
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Platform.ViewModels.ViewModels.Utility.Tickers;
using Platform.Wpf.Shared.Controls.Windows;
using ReactiveUI;
using PlatformConstants = Platform.Wpf.Shared.Constants.PlatformConstants;

namespace Platform.Wpf.Views.Utility.Tickers
{
    /// <summary>
    ///     Interaction logic for TickersSettingsView.xaml
    /// </summary>
    [Export(typeof(IViewFor<ITickersSettingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TickersSettingsView : IViewFor<ITickersSettingsViewModel>
    {
        [ImportingConstructor]
        public TickersSettingsView(ITickersSettingsViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;

            // Bindings in the XAML resolve against the view model through DataContext.
            DataContext = ViewModel;

            ViewModel.OnClosing += OnClosing;
        }

        /// <summary>
        /// Set only by Show, and each call replaces it, so OnClosing closes the most recently
        /// opened window.
        /// </summary>
        private SettingsWindow SettingsWindow { get; set; }

        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            set { ViewModel = (ITickersSettingsViewModel) value; }
        }

        public ITickersSettingsViewModel ViewModel { get; set; }

        public void Dispose()
        {
            ViewModel.OnClosing -= OnClosing;
        }

        private void OnClosing()
        {
            SettingsWindow.Close();
        }

        public void Show()
        {
            // Setting Language from the current culture makes bindings format numbers and dates
            // for the user's locale.
            SettingsWindow = new SettingsWindow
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

            SettingsWindow.SetContent(this);

            // ShowDialog returns only after the window closes, whether the user closes it or
            // OnClosing does.
            SettingsWindow.ShowDialog();
        }
    }
}
