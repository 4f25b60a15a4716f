/*
 * Code-behind for the crypto orders grid, created anew with its view model and a settings view
 * whose view model is added as a component of the orders view model. The grid's column layout and
 * total-summary items move between the DevExpress grid and ViewModel.Settings. Columns load on the
 * first Loaded and on settings import, and they are saved on export and when the view model raises
 * OnDispose. The hosting LayoutPanel arrives over the message bus and receives the localized
 * caption. Left clicks on a record row publish that row's symbol and exchange to the linked slot,
 * and the grid can be exported to an .xls file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DradaLix.Platform.Crypto.Models.ExecutionData;
using Microsoft.Win32;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.Shared.Interfaces;
using Platform.Shared.Messages;
using Platform.Shared.Models.ViewModels;
using Platform.ViewModels.ViewModels.Execution.Orders;
using Platform.Wpf.Shared.Controls.PlatformMessageBox;
using Platform.Wpf.Shared.Extensions;
using Platform.Wpf.Shared.Helpers;
using Platform.Wpf.Views.Equity.Execution.Orders;
using ReactiveUI;

namespace Platform.Wpf.Views.Crypto.CryptoExecution.Orders
{
    [Export(typeof(IViewFor<CryptoOrdersViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CryptoOrdersView : ILocalizable, IViewFor<CryptoOrdersViewModel>
    {
        private LayoutPanel LayoutPanel { get; set; }
        /// <summary>
        /// Cast to OrdersSettingsView in ShowSettings and teardown, so the injected view must be
        /// that type or those calls throw InvalidCastException.
        /// </summary>
        private IViewFor<IOrdersSettingsViewModel> SettingsView { get; }
        private IDisposable Subscriptions { get; }

        #region IViewFor<CryptoOrdersViewModel>
        public CryptoOrdersViewModel ViewModel { get; set; }
        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (CryptoOrdersViewModel)value;
        }
        #endregion

        [ImportingConstructor]
        public CryptoOrdersView(CryptoOrdersViewModel viewModel, IViewFor<IOrdersSettingsViewModel> settingsView)
        {
            InitializeComponent();
            LocalizationManager.Instance.Register(this);
            SettingsView = settingsView;

            ViewModel = viewModel;
            DataContext = ViewModel;

            // Date and Time are both set to descending before any saved column layout is applied
            // on Loaded.
            InitializeSorting();

            ((IComponent)ViewModel).AddComponent(settingsView.ViewModel as IComponent);

            // Columns are loaded on Loaded rather than here, and the handler removes itself, so
            // only the first Loaded applies saved settings.
            Loaded += OnLoaded;
            IsEnabledChanged += OnIsEnabledChanged;
            SubscribeViewModelEvents();

            var layoutPanelSubscription = MessageBus.Current.Listen<LayoutPanel>().Subscribe(panel =>
            {
                if (panel == null)
                {
                    return;
                }

                if (!Equals(panel.Content, this))
                {
                    return;
                }

                LayoutPanel = panel;
                UpdateTitle();
            });

            Subscriptions = new CompositeDisposable
            {
                layoutPanelSubscription
            };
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
            var v = (OrdersSettingsView)SettingsView;
            v.Show();
        }

        private void OnSettingsExport()
        {
            // Summary items and column layout are both written into the view model's Settings
            // object.
            ViewModel.Settings.GridSummaryItems = Grid.TotalSummary.GetSummaryItems();
            SaveGridColumnsToSettings();
        }

        private void OnSettingsImport()
        {
            LoadGridColumnsFromSettings();
            Grid.TotalSummary.UpdateGridSummary(ViewModel.Settings.GridSummaryItems);
        }

        private void LoadGridColumnsFromSettings()
        {
            // A missing GridSettings is replaced by an empty model, so the Columns read below and
            // later saves have an object to work on.
            if (ViewModel.Settings.GridSettings == null)
            {
                ViewModel.Settings.GridSettings = new Platform.Shared.Models.Grid.GridSettingsModel();
            }

            var columnsSettings = ViewModel.Settings.GridSettings.Columns;
            GridHelper.GetGridColumns(columnsSettings, Grid);
        }

        private void SaveGridColumnsToSettings()
        {
            // Relies on GridSettings being non-null, which LoadGridColumnsFromSettings ensures;
            // only a null Columns list is replaced here.
            if (ViewModel.Settings.GridSettings.Columns == null)
            {
                ViewModel.Settings.GridSettings.Columns = new List<Platform.Shared.Models.Grid.GridColumnSettingsModel>();
            }

            GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        private void OnDispose()
        {
            // Captures the grid's current column layout into settings when the view model signals
            // disposal.
            SaveGridColumnsToSettings();
        }

        #region ILocalizable
        public void Localize()
        {
            UpdateTitle();
        }

        private void UpdateTitle()
        {
            if (LayoutPanel == null)
            {
                return;
            }
            // Unlike the order entry view, the caption carries no symbol.
            LayoutPanel.Caption = Platform.Localization.Properties.Resources.CryptoOrders;
        }
        #endregion

        private static bool ShowConfirmationBox(string message)
        {
            // Uses fixed English text instead of resources; returns true only when Yes is chosen.
            return (PlatformMessageBox.Show("Confirmation",
                        "Are you sure want to send " + message + " ?",
                        MessageBoxButton.YesNo)
                    == MessageBoxResult.Yes);
        }

        private void InitializeSorting()
        {
            Date.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
            Time.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            LoadGridColumnsFromSettings();
            Loaded -= OnLoaded;
        }

        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The teardown runs on the first IsEnabled change in either direction, because the
            // handler removes itself below.
            LocalizationManager.Instance.Remove(this);
            Subscriptions.Dispose();
            IsEnabledChanged -= OnIsEnabledChanged;
            UnsubscribeViewModelEvents();

            ((OrdersSettingsView) SettingsView).Dispose();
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
            // The default name follows the pattern Orders_dd_MM_yy with the current date, so day
            // 5, month 3 and year 24 give Orders_05_03_24.
            var dialog = new SaveFileDialog
            {
                FileName = string.Format("Orders_{0:dd_MM_yy}", DateTime.Now),
                DefaultExt = ".text",
                Filter = "OrdersFile file (.xls)|*.xls",
            };

            // The documents folder is created if absent so the dialog can open there;
            // DirectoryCatalog's FullPath gives that folder as an absolute path.
            System.IO.Directory.CreateDirectory(Shared.Constants.PlatformConstants.MyDocumentsPath);
            dialog.InitialDirectory = new DirectoryCatalog(Shared.Constants.PlatformConstants.MyDocumentsPath, "*").FullPath;

            var result = dialog.ShowDialog();

            // ShowDialog returns false or null on cancel or close, and both skip the export.
            if (result != true)
                return;

            // Errors while writing, such as a file held open elsewhere, are shown in a message box
            // instead of propagating.
            try
            {
                Table.ExportToXls(dialog.FileName);
            }
            catch (Exception ex)
            {
                PlatformMessageBox.Show("Error", ex.Message, MessageBoxButton.OK);
            }
        }

        private void Table_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var view = sender as DevExpress.Xpf.Grid.TableView;
            if (view == null)
            {
                return;
            }

            // Maps the clicked element to grid coordinates; clicks outside a data row fail InRow
            // and do nothing.
            var hitInfo = view.CalcHitInfo(e.OriginalSource as DependencyObject);

            if (hitInfo.InRow)
            {
                // The row element's DataContext is a RowData whose Row is the bound item; anything
                // that is not a CryptoOrderRecordModel returns early.
                var row =
                    view.GetRowElementByRowHandle(hitInfo.RowHandle).DataContext as RowData;

                var record = row?.Row as CryptoOrderRecordModel;
                if (record == null)
                {
                    return;
                }

                // A LinkedSlotId of 0 sends nothing; otherwise the symbol and exchange go out
                // tagged with the slot, with this view model as sender.
                if (ViewModel.LinkedSlotId != 0)
                {
                    MessageBus.Current.SendMessage(new CryptoViewSymbolUpdateMessage(
                        record.Symbol, record.Exchange, ViewModel.LinkedSlotId, ViewModel));
                }
            }
        }
    }
}
