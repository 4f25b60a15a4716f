/*
 * Shows the watch list grid in a docking panel and links it to its view model and its settings
 * window. The constructor wires view model events, localization, and a message bus subscription
 * that finds the hosting LayoutPanel. The first IsEnabled change tears all of these down and
 * disposes the settings view. Grid column layout is loaded from ViewModel.Settings.GridSettings
 * once on Loaded and on settings import, and saved on settings export and when the view model
 * raises OnDispose. The Delete key and a click handler remove the selected record, and two
 * handlers export or import symbols as text files, one per line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using Microsoft.Win32;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.Shared.Interfaces;
using Platform.Shared.Models;
using Platform.Shared.Models.Grid;
using Platform.Shared.Models.ViewModels;
using Platform.Shared.Settings.Utility;
using Platform.ViewModels.ViewModels.Utility.WatchList;
using Platform.Wpf.Shared.Constants;
using Platform.Wpf.Shared.Helpers;
using ReactiveUI;
using ContentItem = DevExpress.Xpf.Docking.ContentItem;

namespace Platform.Wpf.Views.Utility.WatchList
{
    [Export(typeof(IViewFor<IWatchListViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class WatchListView : IViewFor<IWatchListViewModel>, ILocalizable
    {
        [ImportingConstructor]
        public WatchListView(IWatchListViewModel viewModel, IViewFor<IWatchListSettingsViewModel> settingsView)
        {
            InitializeComponent();
            LocalizationManager.Instance.Register(this);

            ViewModel = viewModel;

            SettingsView = settingsView;

            DataContext = ViewModel;

            // The settings view model is handed over as an IComponent, and the as cast gives null
            // if it does not implement that interface.
            ViewModel.AddComponent(settingsView.ViewModel as IComponent);

            Loaded += OnLoaded;

            IsEnabledChanged += OnIsEnabledChanged;

            SubscribeViewModelEvents();

            // Every LayoutPanel on the bus reaches every view, so only the panel whose Content is
            // this view is kept and captioned.
            var layoutPanelObservable = MessageBus.Current.Listen<LayoutPanel>().Subscribe(panel =>
            {
                if (!Equals(panel.Content, this))
                {
                    return;
                }

                LayoutPanel = panel;

                UpdateTitle();
            });

            // Held in a CompositeDisposable so OnIsEnabledChanged can release it in one call.
            Subscriptions = new CompositeDisposable {layoutPanelObservable};
        }

        private IViewFor<IWatchListSettingsViewModel> SettingsView { get; }

        private IDisposable Subscriptions { get; }

        private LayoutPanel LayoutPanel { get; set; }

        public IWatchListViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            set { ViewModel = (IWatchListViewModel) value; }
        }

        public void Localize()
        {
            UpdateTitle();
        }

        private void SubscribeViewModelEvents()
        {
            ViewModel.OnDispose += OnDispose;
            ViewModel.ShowSettings += ShowSettings;
            ViewModel.OnSettingsImport += OnSettingsImport;
            ViewModel.OnSettingsExport += OnSettingsExport;
        }

        private void UnsubscribeViewModelEvents()
        {
            ViewModel.OnDispose -= OnDispose;
            ViewModel.ShowSettings -= ShowSettings;
            ViewModel.OnSettingsImport -= OnSettingsImport;
            ViewModel.OnSettingsExport -= OnSettingsExport;
        }

        private void ShowSettings()
        {
            // The cast requires the imported settings view to be the concrete
            // WatchListSettingsView, because Show is not part of IViewFor.
            var settingsViewWatchList = (WatchListSettingsView) SettingsView;

            settingsViewWatchList.Show();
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
        /// Applies the stored column layout at the first load, then detaches so later Loaded events
        /// do not reapply it.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            LoadGridColumnsFromSettings();

            Loaded -= OnLoaded;
        }

        /// <summary>
        /// Runs on the first IsEnabled change in either direction. It stops caption updates,
        /// detaches all four view model handlers and disposes the settings view, which detaches
        /// that view's OnClosing handler.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LocalizationManager.Instance.Remove(this);
            Subscriptions.Dispose();
            IsEnabledChanged -= OnIsEnabledChanged;

            UnsubscribeViewModelEvents();
            ((WatchListSettingsView) SettingsView).Dispose();
        }

        private void UpdateTitle()
        {
            if (LayoutPanel == null)
            {
                return;
            }

            // Falls back to an empty caption when the resource lookup yields null.
            LayoutPanel.Caption = Platform.Localization.Properties.Resources.WatchList ?? "";
        }

        private void OnDispose()
        {
            SaveGridColumnsToSettings();
        }

        /// <summary>
        /// Creates GridSettings when it is absent, so the column list passed to GridHelper comes
        /// from an existing object.
        /// </summary>
        private void LoadGridColumnsFromSettings()
        {
            if (ViewModel.Settings.GridSettings == null)
            {
                ViewModel.Settings.GridSettings = new GridSettingsModel();
            }

            GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        /// <summary>
        /// Makes sure a column list exists before GridHelper.SetGridColumns works on it with the
        /// grid.
        /// </summary>
        private void SaveGridColumnsToSettings()
        {
            if (ViewModel.Settings.GridSettings.Columns == null)
            {
                ViewModel.Settings.GridSettings.Columns = new List<GridColumnSettingsModel>();
            }

            GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        private void RemoveSelectedItem()
        {
            // The cast means grid rows are WatchListRecordModel instances, and with no selection
            // nothing is removed.
            var selected = (WatchListRecordModel) Grid.SelectedItem;

            if (selected != null)
            {
                ViewModel.RemoveRecord(selected);
            }
        }

        private void RemoveSelectedSymbolOnClick(object sender, RoutedEventArgs e)
        {
            RemoveSelectedItem();
        }

        /// <summary>
        /// Only Delete acts, and only on key release, so holding the key down removes one record.
        /// </summary>
        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (Key.Delete == e.Key)
            {
                RemoveSelectedItem();
            }
        }

        private void ExportSymbolsToFile(object sender, RoutedEventArgs routedEventArgs)
        {
            // The default name is the prefix plus the current day_month_two-digit-year, and the
            // DirectoryCatalog is used for its FullPath, the absolute form of the documents path.
            var save = new SaveFileDialog
            {
                FileName = $"BoardViewSymbols_{DateTime.Now:dd_MM_yy}",
                DefaultExt = ".txt",
                Filter = "Text file (.txt)|*.txt",
                InitialDirectory = new DirectoryCatalog(PlatformConstants.MyDocumentsPath, "*").FullPath // Default document folder
            };

            // Show save file dialog box
            var result = save.ShowDialog();

            // Process save file dialog box results
            if (result != true)
            {
                return;
            }

            // Any write failure is caught and discarded, so no message is shown to the user.
            try
            {
                // Writes one symbol per record, in Records order.
                var symbols = ViewModel.Records.Select(record => record.Symbol).ToList();

                File.WriteAllLines(save.FileName, symbols);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void ImportSymbolsFromFile(object sender, RoutedEventArgs routedEventArgs)
        {
            var open = new OpenFileDialog
            {
                FileName = $"BoardViewSymbols_{DateTime.Now:dd_MM_yy}",
                DefaultExt = ".txt",
                Filter = "Text file (.txt)|*.txt",
                InitialDirectory = new DirectoryCatalog(PlatformConstants.MyDocumentsPath, "*").FullPath // Default document folder
            };

            // Show open file dialog box
            var result = open.ShowDialog();

            // Process open file dialog box results
            if (result != true)
            {
                return;
            }

            // Read errors and exceptions from AddSymbols are both swallowed by the catch below.
            try
            {
                // Each line is trimmed, but blank lines stay as empty strings. Select is deferred,
                // so trimming happens as AddSymbols enumerates, still inside the try.
                var symbols = File.ReadAllLines(open.FileName).Select(s => s.Trim());

                ViewModel.AddSymbols(symbols);
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
