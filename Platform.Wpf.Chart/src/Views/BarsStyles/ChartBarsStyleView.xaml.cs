/*
 * Shows the bars-style settings as a modal window. The constructor hooks the view model's
 * OnClosing event so the view model can close the open window. Dispose removes that hook and
 * closes any window still open. Each Show builds a new window and blocks until that window closes.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Markup;

using ReactiveUI;

using Platform.Localization.Properties;
using Platform.ViewModels.Chart.ViewModels.ChartBarsStyleSettings;
using Platform.Shared.Interfaces;


namespace Platform.Wpf.Chart.Views.BarsStyles
{
    [Export(typeof(IViewFor<IChartBarsStyleViewModel>))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public partial class ChartBarsStyleView : IViewFor<IChartBarsStyleViewModel>
    {
        /// <summary>
        /// Null until the first Show, then holds the window from the latest Show.
        /// </summary>
        private Shared.Controls.Windows.SettingsWindow SettingsWindow { get; set; }

        [ImportingConstructor]
        public ChartBarsStyleView(IChartBarsStyleViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;
            // The handler stays attached until Dispose, so the view model can close every window
            // this view opens.
            ViewModel.OnClosing += OnClosing;
            DataContext = ViewModel;
        }

        public IChartBarsStyleViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (IChartBarsStyleViewModel) value;
        }

        public void Dispose()
        {
            // Unhooking first stops the view model from calling back into a view that has been
            // disposed.
            ViewModel.OnClosing -= OnClosing;

            Close();
        }

        private void Close()
        {
            // The null check makes Close do nothing when Show has never run.
            SettingsWindow?.Close();
        }

        private void OnClosing()
        {
            Close();
        }

        public void Show()
        {
            // A new window is made on every call. Because ShowDialog blocks, the previous window
            // has already closed by then.
            SettingsWindow = new Shared.Controls.Windows.SettingsWindow
            {
                Width = 550,
                Height = 290,
                Language = XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag),
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };
            SettingsWindow.SetContent(this);
            SettingsWindow.SetCaption(Platform.Localization.Properties.Resources.BarsStyleSettings);
            // ShowDialog returns only after the window closes, whether the user closed it or the
            // view model raised OnClosing.
            SettingsWindow.ShowDialog();
        }
    }
}
