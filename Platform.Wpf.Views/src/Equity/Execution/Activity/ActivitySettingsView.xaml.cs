/*
 * Hosts the activity settings view model in a fixed-size modal window. The constructor binds the
 * view model and subscribes to its OnClosing event. Show wraps this control in a new
 * SettingsWindow and blocks until that window closes, and the view model raising OnClosing closes
 * it. Dispose detaches the handler, after which OnClosing no longer reaches the window.
 */
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Platform.Shared.Interfaces;
using Platform.ViewModels.ViewModels.Execution.Activity;
using Platform.Wpf.Shared.Controls.Windows;
using ReactiveUI;

namespace Platform.Wpf.Views.Equity.Execution.Activity
{
    /// <summary>
    /// Interaction logic for ActivitySettingsView.xaml
    /// </summary>
    [Export(typeof(IViewFor<IActivitySettingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ActivitySettingsView : UserControl, IViewFor<IActivitySettingsViewModel>, IActivatableView
    {
        /// <summary>
        /// Replaced on every Show call, so OnClosing always closes the most recently created
        /// window.
        /// </summary>
        private SettingsWindow SettingsWindow { get; set; }

        public new IActivitySettingsViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // A value that is not an IActivitySettingsViewModel throws InvalidCastException on
            // this cast.
            set => ViewModel = (IActivitySettingsViewModel)value;
        }

        [ImportingConstructor]
        public ActivitySettingsView(IActivitySettingsViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;

            DataContext = ViewModel;
            ViewModel.OnClosing += OnClosing;
        }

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
            // The window's Language comes from the current culture's IETF tag, so culture-aware
            // bindings inside it use the user's number and date formats.
            SettingsWindow = new SettingsWindow
            {
                Width = 450,
                Height = 500,
                Language = System.Windows.Markup.XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
            };

            SettingsWindow.SetContent(this);
            // ShowDialog blocks the caller until the window closes, either through the user or
            // through OnClosing.
            SettingsWindow.ShowDialog();
        }
    }
}
