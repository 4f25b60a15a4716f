/*
 * Preferences window content. The constructor registers it for localization, creates a
 * DefaultIndicatorsManagementViewModel and adds it as a component of the preferences view model,
 * and builds the indicators management view up front. OnOpenIndicatorsEditor opens that view as a
 * modal dialog, and OnClosing closes the window. Show creates a non-modal window, and closing it
 * unregisters localization and unhooks the view model events.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.Shared.Interfaces;
using Platform.ViewModels.Chart.ViewModels.Indicators;
using Platform.ViewModels.Factories;
using Platform.ViewModels.ViewModels.Utility.Preferences;
using Platform.Wpf.Shared.Controls.Windows;
using ReactiveUI;
using ViewSizeHelper = Platform.Wpf.Shared.Helpers.ViewSizeHelper;

namespace Platform.Wpf.Views.Utility.Preferences
{
    [Export(typeof(PreferencesView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    /// <summary>
    /// Interaction logic for PreferencesView.xaml
    /// </summary>
    public partial class PreferencesView : ILocalizable
    {
        /// <summary>
        /// Set only by Show; ViewModelOnClosing and Close use it without a null check, so they rely
        /// on Show having run, while UpdateTitle tolerates null.
        /// </summary>
        private CustomWindow Window { get; set; }
        private IPreferencesViewModel ViewModel { get; }

        public IViewFor<IIndicatorSettingsViewModel> IndicatorSettingsView { get; }

        private DefaultIndicatorsManagementViewModel DefaultIndicatorsManagementViewModel { get; }
        private DefaultIndicatorsManagementView IndicatorsManagementView { get; }

        [ImportingConstructor]
        public PreferencesView(IPreferencesViewModel viewModel, IViewFor<IIndicatorSettingsViewModel> indicatorSettingsView)
        {
            InitializeComponent();
            // Paired with the Remove in WindowOnClosing.
            LocalizationManager.Instance.Register(this);
            ViewModel = viewModel;
            IndicatorSettingsView = indicatorSettingsView;

            DefaultIndicatorsManagementViewModel = new DefaultIndicatorsManagementViewModel();

            ViewModel.AddComponent(DefaultIndicatorsManagementViewModel);

            DataContext = ViewModel;
            ViewModel.OnClosing += ViewModelOnClosing;
            ViewModel.OnOpenIndicatorsEditor += ShowIndicators;

            // Built with new rather than imported, so it gets exactly the view model added as a
            // component above and this view's indicator settings view.
            IndicatorsManagementView = new DefaultIndicatorsManagementView(DefaultIndicatorsManagementViewModel, IndicatorSettingsView);

        }

        /// <summary>
        /// Re-reads the localized caption so an open window shows the current language; before Show
        /// nothing happens.
        /// </summary>
        public void Localize()
        {
            UpdateTitle();
        }

        private void UpdateTitle()
        {
            Window?.SetCaption(Platform.Localization.Properties.Resources.Preferences);
        }

        private void ViewModelOnClosing()
        {
            Window.Close();
        }

        public void Show()
        {
            Window = new CustomWindow
            {
                Height = ViewSizeHelper.DefaultPreferencesSize.Height,
                Width = ViewSizeHelper.DefaultPreferencesSize.Width,
                Language = System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag),
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
                
            };

            Window.SetContent(this);
            // The caption is set here as well because UpdateTitle does nothing until Window
            // exists.
            Window.SetCaption(Platform.Localization.Properties.Resources.Preferences);



            Window.SetButtonsVisibility();
            Window.Closing += WindowOnClosing;
            // Unlike the indicators dialog, this window is non-modal, so Show returns at once.
            Window.Show();
        }

        public void ShowIndicators()
        {
            // Blocks until the indicators dialog closes, because that view uses ShowDialog.
            IndicatorsManagementView.Show();
        }

        public void Close()
        {
            Window.Close();
        }

        /// <summary>
        /// Undoes the constructor's and Show's subscriptions as the window starts closing, so
        /// neither LocalizationManager nor the view model calls into this instance afterward.
        /// </summary>
        private void WindowOnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            LocalizationManager.Instance.Remove(this);
            Window.Closing -= WindowOnClosing;
            ViewModel.OnClosing -= ViewModelOnClosing;
            ViewModel.OnOpenIndicatorsEditor -= ShowIndicators;
        }
    }
}
