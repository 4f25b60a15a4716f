/*
 * Shows indicator defaults management as a modal CustomWindow. The imported indicator settings
 * view's view model is added as a component of this view model. The settings view is opened when
 * the view model raises ShowIndicatorSettings, and this window is closed when it raises OnClosing.
 * Because the export is NonShared, each import gets its own instance.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using Platform.Wpf.Chart.Views.Indicators;
using Platform.Wpf.Shared.Controls.Windows;
using ReactiveUI;
using Platform.ViewModels.Chart.ViewModels.Indicators;

namespace Platform.Wpf.Views.Utility.Preferences
{
    [Export(typeof(IViewFor<IDefaultIndicatorsManagementViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    /// <summary>
    /// Interaction logic for DefaultIndicatorsManagementView.xaml
    /// </summary>
    public partial class DefaultIndicatorsManagementView : IViewFor<IDefaultIndicatorsManagementViewModel>, IDisposable
    {
        /// <summary>
        /// Null until Show runs; OnClosing uses a null-conditional call, so a close request before
        /// Show does nothing.
        /// </summary>
        private CustomWindow _window;

        public IDefaultIndicatorsManagementViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (IDefaultIndicatorsManagementViewModel)value;
        }

        private IViewFor<IIndicatorSettingsViewModel> IndicatorSettingsView { get; set; }

        [ImportingConstructor]
        public DefaultIndicatorsManagementView(IDefaultIndicatorsManagementViewModel viewModel, IViewFor<IIndicatorSettingsViewModel> indicatorSettingsView)
        {
            InitializeComponent();
            ViewModel = viewModel;
            DataContext = ViewModel;
            IndicatorSettingsView = indicatorSettingsView;
            // The settings view's own view model is registered, so both sides work on the same
            // settings instance.
            ViewModel.AddComponent(indicatorSettingsView.ViewModel);


            ViewModel.OnClosing += OnClosing;
            InitializeViewModelEvents();
        }

        public void Show()
        {
            _window = new CustomWindow()
            {
                Width = 750,
                Height = 600,
                ResizeMode = ResizeMode.NoResize,
                Language = System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag),
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,

            };
            _window.SetContent(this);
            _window.SetCaption("Indicators Management");
            _window.SetButtonsVisibility();

            // ShowDialog is modal and returns only after the window closes.
            _window.ShowDialog();

        }

        private void OnClosing()
        {
            _window?.Close();
        }

        private void InitializeViewModelEvents()
        {
            ViewModel.ShowIndicatorSettings += ViewModelOnShowIndicatorSettings;
        }


        /// <summary>
        /// The cast requires the imported view to be the concrete IndicatorSettingsView; any other
        /// IViewFor implementation throws InvalidCastException.
        /// </summary>
        private void ViewModelOnShowIndicatorSettings()
        {
            ((IndicatorSettingsView) IndicatorSettingsView).Show(false);
        }

        /// <summary>
        /// Only the OnClosing subscription made in the constructor is removed here.
        /// </summary>
        public void Dispose()
        {
            ViewModel.OnClosing -= OnClosing;
        }
    }
}
