/*
 * Shows indicator settings for an IIndicatorSettingsViewModel in a modal, fixed-size window and
 * closes that window when the view model raises OnClosing. The constructor binds the view model as
 * property value and DataContext and subscribes to OnClosing. Show builds a new window, shows or
 * hides the area-id grid, then blocks in ShowDialog until the window closes. Dispose detaches from
 * OnClosing and closes any open window.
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
    [Export(typeof(IViewFor<IIndicatorSettingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class IndicatorSettingsView : UserControl, IViewFor<IIndicatorSettingsViewModel>
    {
        private const int DefaultWidth = 300;
        private const int DefaultHeight = 400;
        /// <summary>
        /// Window from the latest Show; Close and OnClosing do nothing while it is null.
        /// </summary>
        private CustomWindow _window;

        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(IIndicatorSettingsViewModel), typeof(IndicatorSettingsView), new PropertyMetadata(null));

        [ImportingConstructor]
        public IndicatorSettingsView(IIndicatorSettingsViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            DataContext = ViewModel;
            // Lets the view model end the dialog: the handler closes the window, which makes the
            // blocking ShowDialog in Show return.
            ViewModel.OnClosing += OnClosing;
        }

        public void Show(bool showAreaId = true)
        {
            _window = new CustomWindow
            {
                Width = DefaultWidth,
                Height = DefaultHeight,
                Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
                ResizeMode = ResizeMode.NoResize
            };
            _window.SetContent(this);
            _window.SetButtonsVisibility();
            _window.SetCaption(Platform.Localization.Properties.Resources.IndicatorSettings);
            // Hidden rather than Collapsed, so the area-id grid keeps its layout space when
            // showAreaId is false.
            AreaIdGrid.Visibility = showAreaId ? Visibility.Visible : Visibility.Hidden;
            _window.ShowDialog();
        }

        public IIndicatorSettingsViewModel ViewModel
        {
            get => (IIndicatorSettingsViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public void Dispose()
        {
            // Detaching the handler stops later OnClosing events from reaching this view; the view
            // model itself is left undisposed.
            ViewModel.OnClosing -= OnClosing;
            Close();
        }

        private void Close()
        {
            _window?.Close();
        }

        private void OnClosing()
        {
            Close();
        }

        object? IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (IIndicatorSettingsViewModel)value!;
        }
    }
}
