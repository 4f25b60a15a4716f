/*
 * Code-behind for the crypto activity grid. The constructor binds the injected view model and
 * attaches the settings view's model to it as a component. It then subscribes to the view model's
 * filter, dispose, settings and import/export events, and listens on the message bus for the
 * hosting LayoutPanel so it can set a localized caption. Column layout is read from the view
 * model's GridSettings on load and on settings import, and written back on dispose and on settings
 * export. The first IsEnabled change undoes these subscriptions and disposes the settings view.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DradaLix.Platform.Crypto.Execution;
using Microsoft.Win32;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.ViewModels.ViewModels.Execution.Activity;
using Platform.Wpf.Shared.Constants;
using Platform.Wpf.Shared.Helpers;
using ReactiveUI;
using MenuItem = System.Windows.Controls.MenuItem;
using IComponent = Platform.Shared.Interfaces.IComponent;

namespace Platform.Wpf.Views.Crypto.CryptoExecution.Activity
{
    [Export(typeof(IViewFor<ActivityViewModel<CryptoActivityService>>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CryptoActivityView : IViewFor<ActivityViewModel<CryptoActivityService>>, IActivatableView, ILocalizable
    {
        /// <summary>
        /// Must be an ActivitySettingsView at runtime, because both ShowSettings and
        /// OnIsEnabledChanged cast it to that type.
        /// </summary>
        private IViewFor<IActivitySettingsViewModel> SettingsView { get; }
        private IDisposable LayoutPanelSubscription { get; }
        private LayoutPanel LayoutPanel { get; set; } = default;

        public ActivityViewModel<CryptoActivityService> ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (ActivityViewModel<CryptoActivityService>)value;
        }

        [ImportingConstructor]
        public CryptoActivityView(ActivityViewModel<CryptoActivityService> viewModel, IViewFor<IActivitySettingsViewModel> settingsView)
        {
            InitializeComponent();

            LocalizationManager.Instance.Register(this);

            SettingsView = settingsView;
            ViewModel = viewModel;
            DataContext = ViewModel;
            ((IComponent)ViewModel).AddComponent(settingsView.ViewModel as IComponent);
            Loaded += OnLoaded;

            IsEnabledChanged += OnIsEnabledChanged;

            SubscribeViewModelEvents();

            LayoutPanelSubscription = MessageBus.Current
                .Listen<LayoutPanel>()
                .Subscribe(panel =>
                {
                    if (panel == null)
                    {
                        return;
                    }
                    if (!object.Equals(panel.Content, this))
                    {
                        return;
                    }

                    LayoutPanel = panel;

                    UpdateTitle();

                });
        }

        public void Localize()
        {
            UpdateTitle();
        }

        private void SubscribeViewModelEvents()
        {
            ViewModel.ApplyFilter += ApplyFilter;
            ViewModel.OnDispose += OnDispose;
            ViewModel.ShowSettings += ShowSettings;

            ViewModel.OnSettingsImport += OnSettingsImport;
            ViewModel.OnSettingsExport += OnSettingsExport;
        }

        private void UnsubscribeViewModelEvents()
        {
            ViewModel.ApplyFilter -= ApplyFilter;
            ViewModel.OnDispose -= OnDispose;
            ViewModel.ShowSettings -= ShowSettings;

            ViewModel.OnSettingsImport -= OnSettingsImport;
            ViewModel.OnSettingsExport -= OnSettingsExport;
        }

        private void UpdateTitle()
        {
            if (LayoutPanel == null)
            {
                return;
            }

            LayoutPanel.Caption = Platform.Localization.Properties.Resources.CryptoActivity;
        }

        private void ApplyFilter(string filterValue)
        {
            // Builds a criteria string on the AccountName column. Single quotes are doubled so the
            // value stays one literal: ab'c gives [field] = 'ab''c'. A null value produces an
            // empty literal, ''.
            ViewModel.Settings.FilterString = "[" + AccountName.FieldName + "] = '" + filterValue?.Replace("'", "''") + "'";
        }

        private void OnDispose()
        {
            SaveGridColumnsToSettings();
        }

        private void ShowSettings()
        {
            ((Equity.Execution.Activity.ActivitySettingsView)SettingsView).Show();
        }

        private void OnSettingsExport()
        {
            SaveGridColumnsToSettings();
        }

        private void OnSettingsImport()
        {
            LoadGridColumnsFromSettings();
        }

        /// <summary>
        /// Creates GridSettings when it is missing so that reading Columns does not throw. Called
        /// on Loaded and on settings import.
        /// </summary>
        private void LoadGridColumnsFromSettings()
        {
            if (ViewModel.Settings.GridSettings == null)
            {
                ViewModel.Settings.GridSettings = new Platform.Shared.Models.Grid.GridSettingsModel();
            }

            GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        /// <summary>
        /// Creates the column list when it is missing before handing it to GridHelper. GridSettings
        /// is expected to be non-null here, which LoadGridColumnsFromSettings ensures once it has
        /// run. Called from OnDispose and on settings export.
        /// </summary>
        private void SaveGridColumnsToSettings()
        {
            if (ViewModel.Settings.GridSettings.Columns == null)
            {
                ViewModel.Settings.GridSettings.Columns = new System.Collections.Generic.List<Platform.Shared.Models.Grid.GridColumnSettingsModel>();
            }

            GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            LoadGridColumnsFromSettings();

            var win = Window.GetWindow(this);

            if (win == null)
            {
                return;
            }

            win.HorizontalAlignment = HorizontalAlignment.Stretch;
            win.VerticalAlignment = VerticalAlignment.Stretch;
            win.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            win.VerticalContentAlignment = VerticalAlignment.Stretch;

            // Detached only after a window has been found; if GetWindow returns null, the handler
            // stays attached and runs again on the next Loaded.
            Loaded -= OnLoaded;
        }

        /// <summary>
        /// One-shot teardown: the handler unregisters localization and unhooks itself, then drops
        /// the view-model events, the bus subscription and the settings view.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LocalizationManager.Instance.Remove(this);
            IsEnabledChanged -= OnIsEnabledChanged;
            UnsubscribeViewModelEvents();
            LayoutPanelSubscription.Dispose();
            ((Equity.Execution.Activity.ActivitySettingsView)SettingsView).Dispose();
        }

        private void ShowAdditionalColumns(object sender, RoutedEventArgs e)
        {
            Grid.View.ShowColumnChooser();
        }

        private void ShowCustomFilterEditor(object sender, RoutedEventArgs e)
        {
            Table.ShowFilterEditor(null);
        }

        private void ExportToXls(object sender, RoutedEventArgs routedEventArgs)
        {
            // The default file name is Activity_ followed by the current day, month and two-digit
            // year, joined by underscores.
            var saveFileDialog = new SaveFileDialog
            {
                FileName = string.Format("Activity_{0:dd_MM_yy}", DateTime.Now),
                DefaultExt = ".xls",
                Filter = "ActivityFile file (.xls)|*.xls",
            };

            // The documents folder is created first so the dialog can open there; CreateDirectory
            // does nothing if the folder already exists.
            Directory.CreateDirectory(PlatformConstants.MyDocumentsPath);
            saveFileDialog.InitialDirectory = Path.GetFullPath(PlatformConstants.MyDocumentsPath);

            // ShowDialog returns bool?, so comparing it to true treats both cancel and null as no
            // export.
            if (saveFileDialog.ShowDialog() == true)
            {
                try
                {
                    Table.ExportToXls(saveFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    // Export errors are shown to the user in a message box instead of propagating
                    // out of the click handler.
                    MessageBox.Show(ex.Message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
    }
}
