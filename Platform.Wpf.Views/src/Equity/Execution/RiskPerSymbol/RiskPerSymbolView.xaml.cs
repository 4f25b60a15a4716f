/*
 * Shows equity risk-per-symbol records in a DevExpress grid and ties that grid to the view model's
 * settings, hot keys, docking panel and symbol linking. The constructor wires trading hot-key
 * commands, localization, view model events, a default row filter and a MessageBus listener that
 * sets the docking caption once the panel holding this view arrives. Grid columns are loaded from
 * settings once on Loaded, saved on export and on the view model's dispose, and reloaded on import
 * along with the total summary. The first IsEnabled change tears all of this down.
 */
namespace Platform.Wpf.Views.Equity.Execution.RiskPerSymbol
{
    using System;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.IO;
    using System.Reactive.Disposables;
    using System.Windows;
    using System.Windows.Input;
    using Microsoft.Win32;
    using DevExpress.Xpf.Docking;
    using DevExpress.Xpf.Grid;
    using DradaLix.Platform.Equity.Models.Proxy;
    using Platform.Localization;
    using Platform.Localization.Properties;
    using Platform.Shared.Interfaces;
    using Platform.Shared.Messages;
    using Platform.Shared.Models.Grid;
    using Platform.Shared.Models.ViewModels;
    using Platform.Shared.Settings;
    using Platform.Shared.Settings.Execution;
    using Platform.ViewModels.ViewModels.Execution.RiskPerSymbol;
    using Platform.Wpf.Shared.Constants;
    using Platform.Wpf.Shared.Extensions;
    using Platform.Wpf.Shared.Helpers;
    using Platform.Wpf.Shared.HotKeys.Service;
    using ReactiveUI;
    using Results = Platform.Localization.Properties.Resources;

    [Export(typeof(IViewFor<EquityRiskPerSymbolViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class RiskPerSymbolView : IViewFor<EquityRiskPerSymbolViewModel>, ILocalizable
    {
        #region First Init
        /// <summary>
        /// Предыдущий симбол
        /// </summary>
        private string PreviousSymbol { get; set; } = string.Empty;

        /// <summary>
        /// Панель
        /// </summary>
        private LayoutPanel LayoutPanel { get; set; }

        /// <summary>
        /// Подписки
        /// </summary>
        private IDisposable Subscriptions { get; }
        #endregion

        #region Inject
        /// <summary>
        /// Вью настроек
        /// </summary>
        private IViewFor<IRiskPerSymbolSettingsViewModel> SettingsView { get; }

        /// <summary>
        /// Сервис горячих клавиш исполнения
        /// </summary>
        public HotKeyExecutionService HotKeyExecutionService { get; }
        #endregion

        #region Props
        /// <summary>
        /// Контекст данных
        /// </summary>
        public EquityRiskPerSymbolViewModel ViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Контекст данных
        /// </summary>
        object IViewFor.ViewModel
        {
            get => ViewModel;
            // Throws InvalidCastException when the value is not an EquityRiskPerSymbolViewModel.
            set => ViewModel = (EquityRiskPerSymbolViewModel)value;
        }

        /// <summary>
        /// Подсказка локализации
        /// </summary>
        public CultureInfo Culture { get; set; } = new("en-US", false);
        #endregion

        #region Ctor
        /// <summary>
        /// Риск на позицию
        /// </summary>
        /// <param name="viewModel">Контекст данных</param>
        /// <param name="settingsView">settings view</param>
        /// <param name="hotKeyExecutionService">hotKeyExecutionService</param>
        [ImportingConstructor]
        public RiskPerSymbolView(EquityRiskPerSymbolViewModel viewModel, IViewFor<IRiskPerSymbolSettingsViewModel> settingsView, HotKeyExecutionService hotKeyExecutionService)
        {
            InitializeComponent();

            // Adds the five trading command bindings to this control's CommandBindings;
            // OnIsEnabledChanged clears them again.
            InitializeHotKeys();

            // Registered here and removed in OnIsEnabledChanged, so the registration lasts exactly
            // as long as the view's other wiring.
            LocalizationManager.Instance.Register(this);

            SettingsView = settingsView;
            HotKeyExecutionService = hotKeyExecutionService;
            ViewModel = viewModel;
            DataContext = ViewModel;
            // The settings view model is passed through an as-cast to IComponent, which yields
            // null if it does not implement that interface.
            ViewModel.AddComponent(settingsView.ViewModel as IComponent);
            // Both handlers unsubscribe themselves, so each runs at most once per view instance.
            Loaded += OnLoaded;
            IsEnabledChanged += OnIsEnabledChanged;

            SubscribeViewModelEvents();

            // Overwrites any FilterString already in settings: with a field name such as Qty the
            // expression becomes "[Qty] <> 0", keeping only rows whose value in that column is
            // nonzero.
            SetDefaultFilter();

            // Every panel published on the bus reaches this handler; only the one whose Content is
            // this view is kept, and its caption is set at once.
            var layoutPanelSubscription = MessageBus.Current
                .Listen<LayoutPanel>()
                .Subscribe(panel =>
                {
                    //проверка на изменение вкладки, а не открытия любой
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

            // Collects the bus subscription so OnIsEnabledChanged can dispose it in one call.
            Subscriptions = new CompositeDisposable
            {
                layoutPanelSubscription
            };
        }

        /// <summary>
        /// Инициализация горячих клавиш для риски
        /// </summary>
        private void InitializeHotKeys()
        {
            // Each binding maps a platform routed command to the matching PlatformCommandId; all
            // five go through ExecuteTradingHotKey.
            var closeCommandBinding = new CommandBinding(
                Platform.Wpf.Shared.HotKeys.Commands.PlatformCommands.CloseAllPositions,
                (sender, args) => ExecuteTradingHotKey(Platform.Wpf.Shared.HotKeys.Commands.PlatformCommandId.CloseAllPositions));

            CommandBindings.Add(closeCommandBinding);

            var cancelCommandBinding = new CommandBinding(
                Platform.Wpf.Shared.HotKeys.Commands.PlatformCommands.CancelAllPendingOrders,
                (sender, args) => ExecuteTradingHotKey(Platform.Wpf.Shared.HotKeys.Commands.PlatformCommandId.CancelAllPendingOrders));

            CommandBindings.Add(cancelCommandBinding);

            // Закрытие всех позиций и отмена всех ордеров
            var closeAndCancelCommandBinding = new CommandBinding(
                Platform.Wpf.Shared.HotKeys.Commands.PlatformCommands.CloseAllPositionAndCancelPendingOrders,
                (sender, args) => ExecuteTradingHotKey(Platform.Wpf.Shared.HotKeys.Commands.PlatformCommandId.CloseAllPositionAndCancelPendingOrders));

            CommandBindings.Add(closeAndCancelCommandBinding);

            // Отмена самого старого ордера
            var cancelFirstCommandBinding = new CommandBinding(
                Platform.Wpf.Shared.HotKeys.Commands.PlatformCommands.CancelFirstPendingOrder,
                (sender, args) => ExecuteTradingHotKey(Platform.Wpf.Shared.HotKeys.Commands.PlatformCommandId.CancelFirstPendingOrder));

            CommandBindings.Add(cancelFirstCommandBinding);

            // Отмена самого молодого ордера
            var cancelLastCommandBinding = new CommandBinding(
                Platform.Wpf.Shared.HotKeys.Commands.PlatformCommands.CancelLastPendingOrder,
                (sender, args) => ExecuteTradingHotKey(Platform.Wpf.Shared.HotKeys.Commands.PlatformCommandId.CancelLastPendingOrder));

            CommandBindings.Add(cancelLastCommandBinding);
        }

        /// <summary>
        /// Выполнить горячую клавишу торговли
        /// </summary>
        /// <param name="commandId">Идентификатор команды</param>
        private void ExecuteTradingHotKey(Platform.Wpf.Shared.HotKeys.Commands.PlatformCommandId commandId)
        {
            // The trading type passed is always Equity; only the command id differs between the
            // bindings.
            HotKeyExecutionService.ExecuteHotKey(Platform.Shared.Enums.TradingType.Equity, commandId);
        }

        public void Localize()
        {
            // Only the panel caption is localized here; UpdateTitle does nothing until a
            // LayoutPanel has been received.
            UpdateTitle();
        }

        #endregion

        #region Method

        /// <summary> 
        /// Подписка обработчика событий ViewModel
        /// </summary>
        private void SubscribeViewModelEvents()
        {
            // Each of these four handlers is detached in UnsubscribeViewModelEvents; the two lists
            // must stay in step, or the view model keeps this view reachable through a leftover
            // delegate.
            ViewModel.OnDispose += OnDispose;
            ViewModel.ShowSettings += ShowSettings;
            ViewModel.OnSettingsImport += OnSettingsImport;
            ViewModel.OnSettingsExport += OnSettingsExport;
        }

        /// <summary>
        /// Отписка обработчика событий ViewModel
        /// </summary>
        private void UnsubscribeViewModelEvents()
        {
            ViewModel.OnDispose -= OnDispose;
            ViewModel.ShowSettings -= ShowSettings;
            ViewModel.OnSettingsImport -= OnSettingsImport;
            ViewModel.OnSettingsExport -= OnSettingsExport;
        }

        /// <summary>
        /// Показать настройки
        /// </summary>
        private void ShowSettings()
        {
            ((RiskPerSymbolSettingsView)SettingsView).Show();
        }

        /// <summary>
        /// Экспорт настроек
        /// </summary>
        private void OnSettingsExport()
        {
            // Export writes the grid's current total summary items and then its columns into
            // ViewModel.Settings so both are part of the exported settings.
            ViewModel.Settings.GridSummaryItems = Grid.TotalSummary.GetSummaryItems();

            SaveGridColumnsToSettings();
        }

        /// <summary>
        /// Импорт настроек
        /// </summary>
        private void OnSettingsImport()
        {
            // Import applies the stored columns first and then the stored summary items to the
            // grid, the reverse of the export order.
            LoadGridColumnsFromSettings();

            Grid.TotalSummary.UpdateGridSummary(ViewModel.Settings.GridSummaryItems);
        }

        /// <summary>
        /// Загрузить колонки в сетку
        /// </summary>
        private void LoadGridColumnsFromSettings()
        {
            if (ViewModel.Settings.GridSettings == null)
            {
                // A missing GridSettings is replaced with an empty model so the Columns access
                // below cannot hit a null GridSettings.
                ViewModel.Settings.GridSettings = new GridSettingsModel();
            }

            GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        /// <summary>
        /// Сохранить колонки в сетку
        /// </summary>
        private void SaveGridColumnsToSettings()
        {
            // Only Columns is null-checked here; GridSettings is expected to exist already, which
            // LoadGridColumnsFromSettings ensures on Loaded or import.
            if (ViewModel.Settings.GridSettings.Columns == null)
            {
                ViewModel.Settings.GridSettings.Columns = new();
            }

            GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        /// <summary>
        /// Обновить заголовок элемента
        /// </summary>
        private void UpdateTitle()
        {
            if (LayoutPanel == null)
            {
                return;
            }

            // The caption comes from the localized resource, so calling this again after a culture
            // change picks up the new text.
            LayoutPanel.Caption = Results.RiskPerSymbol;
        }

        /// <summary>
        /// Dispose view model
        /// </summary>
        private void OnDispose()
        {
            // When the view model signals disposal, the current grid columns are written back into
            // its settings.
            SaveGridColumnsToSettings();
        }

        /// <summary>
        /// Установить фильтр по умолчанию
        /// </summary>
        private void SetDefaultFilter()
        {
            ViewModel.Settings.FilterString = "[" + Shares.FieldName + "] <> 0";
        }
        #endregion

        private void OnIsEnabledChanged(
            object sender,
            DependencyPropertyChangedEventArgs e)
        {
            // Runs on the first IsEnabled change in either direction and releases what the
            // constructor set up: command bindings, localization registration, the bus
            // subscription, view model handlers and the settings view.
            CommandBindings.Clear();

            LocalizationManager.Instance.Remove(this);
            Subscriptions.Dispose();

            // Removing itself means a later IsEnabled change does not dispose the subscriptions a
            // second time.
            IsEnabledChanged -= OnIsEnabledChanged;

            UnsubscribeViewModelEvents();

            ((RiskPerSymbolSettingsView)SettingsView).Dispose();
        }

        //событие срабатывает, когда вью готово
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Columns are applied once the visual tree is ready; unsubscribing keeps a later
            // Loaded from reapplying stored columns over changes made since.
            LoadGridColumnsFromSettings();

            Loaded -= OnLoaded;
        }

        /// <summary>
        /// Показать выбор колонок
        /// </summary>
        private void ShowAdditionalColumns(object sender, RoutedEventArgs e)
        {
            // Opens the DevExpress column chooser on the grid's view so hidden columns can be
            // added back.
            Grid.View.ShowColumnChooser();
        }

        /// <summary>
        /// Показать редактор настраиваемого фильтра
        /// </summary>
        private void ShowCustomFilterEditor(object sender, RoutedEventArgs e)
        {
            Grid.View.ShowFilterEditor(null);
        }

        /// <summary>
        /// Export to xls
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="routedEventArgs">event args</param>
        private void ExportToXls(object sender, RoutedEventArgs routedEventArgs)
        {
            // Configure save file dialog box
            var dialog = new SaveFileDialog
            {
                FileName = $"Positions_{DateTime.Now:dd_MM_yy}",
                DefaultExt = ".xls",
                Filter = "PositionsFile file (.xls)|*.xls",
            };

            // CreateDirectory does nothing if the folder already exists, so the dialog always
            // starts in an existing folder.
            Directory.CreateDirectory(PlatformConstants.MyDocumentsPath);
            // DirectoryCatalog is used here only to resolve the folder to its full path for
            // InitialDirectory.
            dialog.InitialDirectory = new System.ComponentModel.Composition.Hosting.DirectoryCatalog(PlatformConstants.MyDocumentsPath, "*").FullPath;

            // Show save file dialog box
            var result = dialog.ShowDialog();

            // Process save file dialog box results
            if (result != true)
            {
                // ShowDialog returns a nullable bool; cancel (false) or no result (null) both skip
                // the export.
                return;
            }

            try
            {
                // Failures while writing, such as a file locked by another program, are shown in a
                // message box instead of propagating.
                Table.ExportToXls(dialog.FileName);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Выбор строки таблицы
        /// </summary>
        /// <param name="sender">Объект</param>
        /// <param name="e">Аргумент события</param>
        private void Table_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is not TableView view)
            {
                return;
            }

            // Hit-tests the element under the mouse to find whether the click landed on a data row
            // and which row handle it has.
            var hit = view.CalcHitInfo(e.OriginalSource as DependencyObject);

            if (hit.InRow)
            {
                // The row's visual element carries a RowData whose Row is the bound record.
                var obj = view.GetRowElementByRowHandle(hit.RowHandle).DataContext as RowData;

                // Rows whose data is not a RiskPerSymbolRecordProxy are ignored.
                if (obj.Row is not RiskPerSymbolRecordProxy proxy)
                {
                    return;
                }

                PreviousSymbol = proxy.Symbol;
                // The symbol is always stored in PreviousSymbol but broadcast only when
                // LinkedSlotId is nonzero; with a slot id of 3, the message carries the clicked
                // symbol, 3 and this view model.
                if (ViewModel.LinkedSlotId != 0)
                {
                    MessageBus.Current.SendMessage(new EquityViewSymbolUpdateMessage(proxy.Symbol, ViewModel.LinkedSlotId, ViewModel));
                }
            }
        }
    }
}
