/*
 * Shows chart settings in a fixed-size, screen-centered settings window that hosts this view, with
 * the injected view model as its data context. Each call to Show builds a new window and opens it
 * with ShowDialog. The window is closed when the view model raises OnClosing or when Dispose runs.
 * Three buttons each toggle one expander section.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Markup;
using Platform.ViewModels.Chart.ViewModels;
using Platform.Wpf.Shared.Controls.Windows;
using ReactiveUI;

namespace Platform.Wpf.Chart.Views
{
    [Export(typeof(IViewFor<IChartSettingsViewModel>))]
    [PartCreationPolicy( CreationPolicy.NonShared)]
    public partial class ChartSettingsView : IViewFor<IChartSettingsViewModel>
    {
        private SettingsWindow SettingsWindow { get; set; }

        public IChartSettingsViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            // The cast throws for an object that does not implement IChartSettingsViewModel, while
            // null passes through.
            set { ViewModel = (IChartSettingsViewModel)value; }
        }

        [ImportingConstructor]
        public ChartSettingsView(IChartSettingsViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;

            DataContext = ViewModel;

            // Dispose removes this handler; until then the view model's event keeps a reference to
            // this view.
            ViewModel.OnClosing += OnClosing;
        }

        public void Show()
        {
            SettingsWindow = new SettingsWindow
            {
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

        public void Dispose()
        {
            ViewModel.OnClosing -= OnClosing;

            Close();
        }

        private void Close()
        {
            // Null-conditional because Close can run before Show has ever created a window, for
            // example when Dispose is called first.
            SettingsWindow?.Close();
        }

        private void OnClosing()
        {
            Close();
        }

        private void AppearanceButton_OnClick(object sender, RoutedEventArgs e)
        {
            AppearanceExpander.IsExpanded = !AppearanceExpander.IsExpanded;
        }

        private void DisplayButton_OnClick(object sender, RoutedEventArgs e)
        {
            DisplayExpander.IsExpanded = !DisplayExpander.IsExpanded;
        }

        private void StatusLineButton_OnClick(object sender, RoutedEventArgs e)
        {
            StatusLineExpander.IsExpanded = !StatusLineExpander.IsExpanded;
        }
    }
}
