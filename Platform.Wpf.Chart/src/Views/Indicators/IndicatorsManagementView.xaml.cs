/*
 * Presents the indicators manager for an IIndicatorsManagementViewModel in a modal 750 by 600
 * window and closes that window when the view model raises OnClosing. The constructor stores the
 * view model as property value and DataContext and subscribes to OnClosing; Show creates a window
 * and blocks in ShowDialog. Dispose unsubscribes, disposes the view model and closes any open
 * window, so unlike IndicatorSettingsView this view also ends its view model's life.
 */
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Platform.Localization.Properties;
using Platform.ViewModels.Chart.ViewModels.Indicators;
using Platform.Wpf.Shared.Controls.Windows;
using ReactiveUI;

namespace Platform.Wpf.Chart.Views.Indicators
{
    [Export(typeof(IViewFor<IIndicatorsManagementViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class IndicatorsManagementView : UserControl, IViewFor<IIndicatorsManagementViewModel>
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(IIndicatorsManagementViewModel), typeof(IndicatorsManagementView), new PropertyMetadata(null));

        private CustomWindow _window;

        [ImportingConstructor]
        public IndicatorsManagementView(IIndicatorsManagementViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            DataContext = ViewModel;
            ViewModel.OnClosing += ViewModelOnClosing;
        }

        public void Show()
        {
            // Unlike DrawingManagerView.Show, no earlier window is closed first; the new window
            // simply replaces the reference.
            _window = new CustomWindow
            {
                Width = 750,
                Height = 600,
                ResizeMode = ResizeMode.NoResize,
                Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };
            _window.SetContent(this);
            _window.SetCaption(Platform.Localization.Properties.Resources.IndicatorsManager);
            _window.SetButtonsVisibility();
            // Returns only after the window closes, whether from the user or from
            // ViewModelOnClosing.
            _window.ShowDialog();
        }

        public IIndicatorsManagementViewModel ViewModel
        {
            get => (IIndicatorsManagementViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public void Dispose()
        {
            // Detaches the handler before the view model is disposed, so later OnClosing events no
            // longer reach this view.
            ViewModel.OnClosing -= ViewModelOnClosing;
            ViewModel?.Dispose();
            Close();
        }

        private void Close()
        {
            _window?.Close();
        }

        private void ViewModelOnClosing()
        {
            Close();
        }

        object? IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (IIndicatorsManagementViewModel)value!;
        }
    }
}
