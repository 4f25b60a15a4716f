/*
 * Shows the Level 2 settings view model in a fixed-size modal window and carries out its close and
 * MMID colour removal requests. The constructor binds the injected view model and subscribes to
 * its three events. Show builds the window and blocks until it closes. OnClosing closes that
 * window, and Dispose detaches the handlers.
 */
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Platform.ViewModels.ViewModels.Market.Equity.Level2;
using Platform.Wpf.Resources.Languages;
using Platform.Wpf.Shared.Controls.Windows;
using Platform.Wpf.Shared.Utilities;
using Platform.Localization;
using Platform.Shared.Models;
using Platform.Shared.Settings.Market;
using ReactiveUI;

namespace Platform.Wpf.Views.Equity.Market.Level2
{
    [Export(typeof(IViewFor<ILevel2SettingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class Level2SettingsView : UserControl, IViewFor<ILevel2SettingsViewModel>, IActivatableView
    {
        public ILevel2SettingsViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            // The cast throws InvalidCastException for any value that is neither null nor an
            // ILevel2SettingsViewModel.
            set { ViewModel = (ILevel2SettingsViewModel)value; }
        }

        [ImportingConstructor]
        public Level2SettingsView(ILevel2SettingsViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;
            // XAML bindings in this control resolve against the view model through this
            // DataContext.
            DataContext = ViewModel;

            // Subscribing needs ViewModel to be assigned first, because every handler is attached
            // through it.
            SubscribeViewModelEvents();
        }

        private SettingsWindow SettingsWindow { get; set; }

        private void SubscribeViewModelEvents()
        {
            ViewModel.OnClosing += OnClosing;
            ViewModel.OnRemoveMmidColor += OnRemoveMmidColor;
            ViewModel.OnRemoveAllMmidColors += OnRemoveAllMmidColors;
        }

        private void UnsubscribeViewModelEvents()
        {
            ViewModel.OnClosing -= OnClosing;
            ViewModel.OnRemoveMmidColor -= OnRemoveMmidColor;
            ViewModel.OnRemoveAllMmidColors -= OnRemoveAllMmidColors;
        }

        private void OnRemoveAllMmidColors()
        {
            // Removes every MMID colour entry at once, unlike OnRemoveMmidColor, which removes
            // only the selected row.
            ViewModel.Settings.MmidListSettings.MmidColors.Clear();
        }

        private void OnRemoveMmidColor()
        {
            // Only a MmidColorSettingsModel selection is removed; with no selection or another row type
            // the command does nothing.
            var mmidColorModel = MmidList.Grid.SelectedItem as MmidColorSettingsModel;

            if (mmidColorModel != null)
            {
                ViewModel.Settings.MmidListSettings.MmidColors.Remove(mmidColorModel);
            }
        }

        public void Dispose()
        {
            // Detaches the same three handlers the constructor attached, so the view model's
            // events no longer call into this view.
            UnsubscribeViewModelEvents();
        }

        private void OnClosing()
        {
            // Closes the window that Show created and stored in SettingsWindow.
            SettingsWindow.Close();
        }

        public void Show()
        {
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
            // ShowDialog blocks, so Show returns only after the window closes, for example through
            // OnClosing.
            SettingsWindow.ShowDialog();
        }
    }
}
