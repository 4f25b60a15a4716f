/*
 * Shows equity activity records in a DevExpress grid and keeps the grid's column layout in the
 * view model's settings. Columns are loaded when the control first loads and on settings import,
 * and written back when the view model is disposed and on settings export. The view handles
 * view-model events for filtering, opening the settings dialog and import/export. It also listens
 * on the ReactiveUI message bus for the docking panel that holds it, so it can set the localized
 * caption. A change of IsEnabled is treated as teardown and releases all of these hooks once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Models.ExecutionData;
using Microsoft.Win32;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.Shared.Helpers;
using Platform.Shared.Interfaces;
using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Execution.Activity;
using Platform.Wpf.Shared.Helpers;
using ReactiveUI;
using GridHelper = Platform.Wpf.Shared.Helpers.GridHelper;

namespace Platform.Wpf.Views.Equity.Execution.Activity
{
    /// <summary>
    /// Interaction logic for ActivityView.xaml
    /// </summary>
    [Export(typeof(IViewFor<ActivityViewModel<EquityActivityService>>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ActivityView : UserControl, IViewFor<ActivityViewModel<EquityActivityService>>, IActivatableView, ILocalizable
    {
        private IViewFor<IActivitySettingsViewModel> SettingsView { get; }
        /// <summary>
        /// Kept so teardown in OnIsEnabledChanged can end the message-bus listener.
        /// </summary>
        private IDisposable LayoutPanelSubscription { get; }
        /// <summary>
        /// Set only from the message bus, once a panel whose Content is this control arrives; stays
        /// null until then.
        /// </summary>
        private LayoutPanel LayoutPanel { get; set; }

        public new ActivityViewModel<EquityActivityService> ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (ActivityViewModel<EquityActivityService>)value;
        }

        [ImportingConstructor]
        public ActivityView(ActivityViewModel<EquityActivityService> viewModel, IViewFor<IActivitySettingsViewModel> settingsView)
        {
            InitializeComponent();
            LocalizationManager.Instance.Register(this);

            SettingsView = settingsView;

            ViewModel = viewModel;

            DataContext = ViewModel;
            // The `as` cast passes null to AddComponent when the settings view model does not
            // implement IComponent.
            ViewModel.AddComponent(settingsView.ViewModel as IComponent);

            Loaded += OnLoaded;
            IsEnabledChanged += OnIsEnabledChanged;

            SubscribeViewModelEvents();

            // Every LayoutPanel published on the bus reaches this handler, so panels hosting other
            // content are filtered out by the reference check below.
            LayoutPanelSubscription = MessageBus.Current.Listen<LayoutPanel>()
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

        /// <summary>
        /// Called by LocalizationManager on a language change, and it re-reads the caption resource
        /// for the new culture.
        /// </summary>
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
            // Before the hosting panel has been published there is nothing to caption, and the
            // title is set later when the panel arrives.
            if (LayoutPanel == null)
            {
                return;
            }

            LayoutPanel.Caption = Platform.Localization.Properties.Resources.Activity;
        }

        private void ApplyFilter(string filterValue)
        {
            // Builds a grid filter criterion that compares the AccountName column's field to a
            // quoted literal. Embedded single quotes are doubled, so O'Neil becomes 'O''Neil'. A
            // null filterValue yields an empty literal, ''.
            ViewModel.Settings.FilterString = @"[" + AccountName.FieldName + "] = '" + filterValue?.Replace("'", "''") + "'";
        }

        private void OnDispose()
        {
            SaveGridColumnsToSettings();
        }

        /// <summary>
        /// The injected interface is cast to the concrete ActivitySettingsView to reach Show, which
        /// blocks until the dialog closes.
        /// </summary>
        private void ShowSettings()
        {
            ((ActivitySettingsView)SettingsView).Show();
        }

        private void OnSettingsExport()
        {
            SaveGridColumnsToSettings();
        }

        private void OnSettingsImport()
        {
            LoadGridColumnsFromSettings();
        }

        private void LoadGridColumnsFromSettings()
        {
            // Creates an empty GridSettingsModel when none was stored, so the Columns access below
            // does not fail on fresh settings.
            if (ViewModel.Settings.GridSettings == null)
            {
                ViewModel.Settings.GridSettings = new Platform.Shared.Models.Grid.GridSettingsModel();
            }

            // Called on first load and after import; hands the stored column list and the grid to
            // GridHelper.GetGridColumns.
            GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        private void SaveGridColumnsToSettings()
        {
            // A missing column list is replaced with an empty one before GridHelper.SetGridColumns
            // receives it. GridSettings itself is expected to exist already, because OnLoaded
            // creates it.
            if (ViewModel.Settings.GridSettings.Columns == null)
            {
                ViewModel.Settings.GridSettings.Columns = new List<Platform.Shared.Models.Grid.GridColumnSettingsModel>();
            }

            GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Column layout is applied on every Loaded until a hosting window is found.
            LoadGridColumnsFromSettings();

            var hostingWindow = Window.GetWindow(this);

            if (hostingWindow == null)
            {
                // The handler stays attached when no window is found, so a later Loaded event
                // retries the layout load and the window setup.
                return;
            }

            hostingWindow.HorizontalAlignment = HorizontalAlignment.Stretch;
            hostingWindow.VerticalAlignment = VerticalAlignment.Stretch;
            hostingWindow.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            hostingWindow.VerticalContentAlignment = VerticalAlignment.Stretch;

            // Detached only after a hosting window was found, so the setup runs once per
            // successful attach.
            Loaded -= OnLoaded;
        }

        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any IsEnabled change, in either direction, runs this teardown. The handler removes
            // itself, so the teardown runs only once.
            LocalizationManager.Instance.Remove(this);
            IsEnabledChanged -= OnIsEnabledChanged;

            UnsubscribeViewModelEvents();

            LayoutPanelSubscription.Dispose();

            ((ActivitySettingsView)SettingsView).Dispose();
        }

        private void ShowAdditionalColumns(object sender, RoutedEventArgs e)
        {
            Grid.View.ShowColumnChooser();
        }

        private void ShowCustomFilterEditor(object sender, RoutedEventArgs e)
        {
            Table.ShowFilterEditor(null);
        }

        /// <summary>
        /// Shows only the entries of the selected entry's account.
        /// </summary>
        private void FilterByAccount(object sender, RoutedEventArgs e)
        {
            // Does nothing when no row is selected or the selection is not an ActivityRecordModel.
            if (Grid.SelectedItem is ActivityRecordModel record)
            {
                ViewModel.FilterByAccount(record.AccountName);
            }
        }

        private void ExportToXls(object sender, RoutedEventArgs routedEventArgs)
        {
            // The default file name is "Activity_" followed by the current day, month and
            // two-digit year, joined by underscores.
            var fileDialog = new SaveFileDialog
            {
                FileName = $"Activity_{DateTime.Now:dd_MM_yy}",
                DefaultExt = ".text",
                Filter = "ActivityFile file (.xls)|*.xls",
            };

            // CreateDirectory makes sure the folder exists before it is used as the dialog's
            // initial directory. It does nothing when the folder is already there.
            Directory.CreateDirectory(Shared.Constants.PlatformConstants.MyDocumentsPath);

            // DirectoryCatalog is used here only to resolve the documents path into its full form
            // for InitialDirectory.
            fileDialog.InitialDirectory = new DirectoryCatalog(Shared.Constants.PlatformConstants.MyDocumentsPath, "*").FullPath;

            // ShowDialog returns a nullable bool; both false and null count as a cancel and skip
            // the export.
            if (fileDialog.ShowDialog() != true)
            {
                return;
            }

            try
            {
                // Export failures are written to debug output and shown to the user.
                Table.ExportToXls(fileDialog.FileName);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                MessageBox.Show(ex.Message, fileDialog.FileName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
