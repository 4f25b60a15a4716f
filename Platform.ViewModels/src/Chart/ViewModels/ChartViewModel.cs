using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Numerics;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

using DradaLix.Chart;
using DradaLix.Chart.Enums;
using DradaLix.Chart.Models;
using DradaLix.Chart.Models.Serializations.Indicators;
using DradaLix.Platform.Models;
using DradaLix.Platform.Models.ExecutionData;

using DynamicData;

using Platform.Shared.Enums;
using Platform.Shared.Interfaces;
using Platform.Shared.Services;
using Platform.Shared.Settings.Chart;
using Platform.ViewModels.Chart.Enums;
using Platform.ViewModels.Chart.Models;
using Platform.ViewModels.Chart.Services;
using Platform.ViewModels.Chart.ViewModels.Alerts;
using Platform.ViewModels.Chart.ViewModels.Indicators;
using Platform.ViewModels.ViewModels.Base;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

using ChartStock = DradaLix.Chart.Common.Models.Instruments.Stock;
using LocalizationResources = Platform.Localization.Properties.Resources;

namespace Platform.ViewModels.Chart.ViewModels
{
    /// <summary>
    /// A chart of one symbol in one time frame (equity or crypto, after its data service): the
    /// bars the historical data returns, the last bar kept up to date by the prints, and the
    /// alerts, working orders and positions of the symbol to mark on it, and the indicators added
    /// to it (at first the default ones of the preferences). The bars and indicators go to the
    /// chart engine's component once the view's chart control has created it.
    /// </summary>
    /// <typeparam name="TAlertService">The market's alert service.</typeparam>
    /// <typeparam name="TPrice">The market's price type.</typeparam>
    /// <typeparam name="TDataService">The market's chart data service.</typeparam>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ChartViewModel<TAlertService, TPrice, TDataService> : StockViewModelBase<ChartSettingsModel>, IChartViewModel
        where TAlertService : ChartAlertServiceBase<TPrice>
        where TPrice : struct, INumber<TPrice>
        where TDataService : IChartDataService
    {
        #region Fields

        private readonly object _barsSync = new object();

        private readonly Subject<Unit> _barsChanged = new Subject<Unit>();

        private readonly ReadOnlyObservableCollection<AlertModel<TPrice>> _alerts;

        private readonly ReadOnlyObservableCollection<PendingOrderRecord> _pendingOrders;

        private readonly ReadOnlyObservableCollection<PositionRecordModel> _positions;

        private IChartComponent _component;

        #endregion

        #region Constructors

        [ImportingConstructor]
        public ChartViewModel(TDataService dataService, TAlertService alertService, IConfirmationService confirmationService)
        {
            DataService = dataService;
            AlertService = alertService;
            ConfirmationService = confirmationService;

            Bars = HistoricalBars.Bars;
            Period = DatePeriodEnum.OneMinute;
            Settings.Indicators = GlobalSettingsManager.Instance.ViewSettings.DefaultIndicators.Select(indicator => new IndicatorData { Name = indicator.Name }).ToList();
            Indicators = Settings.Indicators.ToList();

            OpenBarsStylesSettingsCommand = ReactiveCommand.Create(OpenBarsStylesSettings);
            OpenSettingsCommand = ReactiveCommand.Create(OpenSettings);
            OpenIndicatorsManagementCommand = ReactiveCommand.Create(OpenIndicatorsManagement);
            OpenDrawingsManagerCommand = ReactiveCommand.Create(OpenDrawingsManager);
            OpenChartDataCommand = ReactiveCommand.Create(OpenChartData);
            TakeScreenshotCommand = ReactiveCommand.Create(TakeScreenshot);
            PlaceDrawingCommand = ReactiveCommand.Create<DrawingType>(PlaceDrawing);

            Subscriptions.Add(DataService.BarsLoaded.Subscribe(OnBarsLoaded));
            Subscriptions.Add(DataService.BarUpdated.Subscribe(OnBarUpdated));
            Subscriptions.Add(_barsChanged.ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ => Bars = HistoricalBars.Bars));
            Subscriptions.Add(this.WhenAnyValue(x => x.Period).Skip(1).Subscribe(_ => LoadBars()));

            var symbol = this.WhenAnyValue(x => x.Stock).Select(stock => stock.Symbol);
            Subscriptions.Add(AlertService.Alerts.Connect()
                                          .Filter(symbol.Select(s => new Func<AlertModel<TPrice>, bool>(alert => alert.Symbol == s)))
                                          .ObserveOn(RxApp.MainThreadScheduler)
                                          .Bind(out _alerts)
                                          .Subscribe(_ => UpdateMarks()));
            Subscriptions.Add(DataService.PendingOrders
                                         .Filter(symbol.Select(s => new Func<PendingOrderRecord, bool>(order => order.Symbol == s)))
                                         .ObserveOn(RxApp.MainThreadScheduler)
                                         .Bind(out _pendingOrders)
                                         .Subscribe(_ => UpdateMarks()));
            Subscriptions.Add(DataService.Positions
                                         .Filter(symbol.Select(s => new Func<PositionRecordModel, bool>(position => position.Symbol == s)))
                                         .ObserveOn(RxApp.MainThreadScheduler)
                                         .Bind(out _positions)
                                         .Subscribe(_ => UpdateMarks()));
        }

        #endregion

        #region Events

        public event Action ShowBarsStylesSettings;

        public event Action ShowIndicatorsManagementView;

        public event Action ShowIndicatorSettings;

        public event Action ShowDrawingToolSettings;

        public event Action ShowTextDrawingSettings;

        public event Action HideDrawingSettings;

        public event Action ShowDrawingsManager;

        public event Action ShowChartDataView;

        /// <summary>
        /// Asks the view to save a picture of the chart.
        /// </summary>
        public event Action<IChartComponent> OnTakeScreenshot;

        #endregion

        #region Properties

        public override TradingType TradingType => TDataService.TradingType;

        /// <summary>
        /// The chart engine's component, given by the view once its chart control created it; it
        /// shows the chart's bars, indicators, drawings and marks from then on.
        /// </summary>
        public IChartComponent Component
        {
            get => _component;
            set
            {
                lock (_barsSync)
                {
                    _component = value;
                    _component?.HistoricalBars.Load(HistoricalBars.Stock, HistoricalBars.Bars);
                    _component?.Indicators.AddRange(Indicators);
                }

                if (value != null)
                {
                    Subscriptions.Add(value.DrawingPlaced.Subscribe(OnDrawingPlaced));
                }

                UpdateMarks();
            }
        }

        public AlertManagerViewModel<TAlertService, TPrice> AlertManagerViewModel { get; set; }

        [Reactive]
        public DatePeriodEnum Period { get; set; }

        public IReadOnlyList<DatePeriodEnum> Periods { get; } = Enum.GetValues<DatePeriodEnum>();

        /// <summary>
        /// The symbol and bars of the chart as the engine takes them.
        /// </summary>
        public HistoricalBars HistoricalBars { get; } = new HistoricalBars();

        [Reactive]
        public IReadOnlyList<Bar> Bars { get; private set; }

        /// <summary>
        /// The indicators added to the chart, as its settings keep them for the layout.
        /// </summary>
        [Reactive]
        public IReadOnlyList<IndicatorData> Indicators { get; private set; }

        public ReactiveCommand<Unit, Unit> OpenBarsStylesSettingsCommand { get; }

        public ReactiveCommand<Unit, Unit> OpenSettingsCommand { get; }

        public ReactiveCommand<Unit, Unit> OpenIndicatorsManagementCommand { get; }

        public ReactiveCommand<Unit, Unit> OpenDrawingsManagerCommand { get; }

        public ReactiveCommand<Unit, Unit> OpenChartDataCommand { get; }

        public ReactiveCommand<Unit, Unit> TakeScreenshotCommand { get; }

        /// <summary>
        /// The next clicks on the chart place a drawing of the given type.
        /// </summary>
        public ReactiveCommand<DrawingType, Unit> PlaceDrawingCommand { get; }

        public ReadOnlyObservableCollection<AlertModel<TPrice>> Alerts => _alerts;

        public ReadOnlyObservableCollection<PendingOrderRecord> PendingOrders => _pendingOrders;

        public ReadOnlyObservableCollection<PositionRecordModel> Positions => _positions;

        public ObservableCollection<DrawingToolModel> DrawingTools { get; } = new ObservableCollection<DrawingToolModel>();

        [Reactive]
        public DrawingToolModel ActiveDrawingTool { get; private set; }

        private TDataService DataService { get; }

        private TAlertService AlertService { get; }

        private IConfirmationService ConfirmationService { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Attaches a dialog's view model and gives it this chart in return.
        /// </summary>
        public override void AddComponent(IComponent component)
        {
            if (component == null || Components.Contains(component))
            {
                return;
            }

            base.AddComponent(component);
            component.AddComponent(this);
        }

        public void OpenBarsStylesSettings()
        {
            ShowBarsStylesSettings?.Invoke();
        }

        public void OpenIndicatorsManagement()
        {
            ShowIndicatorsManagementView?.Invoke();
        }

        /// <summary>
        /// Opens the settings dialog on the indicator.
        /// </summary>
        public void OpenIndicatorSettings(IndicatorData indicator)
        {
            foreach (var settings in Components.OfType<IIndicatorSettingsViewModel>())
            {
                settings.ShowIndicator(indicator);
            }

            ShowIndicatorSettings?.Invoke();
        }

        public void AddIndicator(string name)
        {
            Settings.Indicators.Add(new IndicatorData { Name = name });
            LoadIndicators();
        }

        public void RemoveIndicator(IndicatorData indicator)
        {
            Settings.Indicators.Remove(indicator);
            LoadIndicators();
        }

        public void OpenDrawingsManager()
        {
            ShowDrawingsManager?.Invoke();
        }

        public void OpenChartData()
        {
            ShowChartDataView?.Invoke();
        }

        /// <summary>
        /// Asks the view for a picture of the chart once it shows a symbol.
        /// </summary>
        public void TakeScreenshot()
        {
            if (Component?.HistoricalBars.Stock != null)
            {
                OnTakeScreenshot?.Invoke(Component);
            }
        }

        /// <summary>
        /// Makes the drawing the selected one and opens its editor (the text editor for a text);
        /// null closes the editors.
        /// </summary>
        public void SelectDrawingTool(DrawingToolModel drawingTool)
        {
            ActiveDrawingTool = drawingTool;

            if (drawingTool == null)
            {
                HideDrawingSettings?.Invoke();
            }
            else if (drawingTool.Type == DrawingType.Text)
            {
                ShowTextDrawingSettings?.Invoke();
            }
            else
            {
                ShowDrawingToolSettings?.Invoke();
            }
        }

        public void RemoveActiveDrawingTool()
        {
            if (ActiveDrawingTool == null)
            {
                return;
            }

            _component?.RemoveDrawing(ActiveDrawingTool.DrawingObject);
            DrawingTools.Remove(ActiveDrawingTool);
            SelectDrawingTool(null);
        }

        public void RemoveAlertsWithConfirmation(bool withConfirmation)
        {
            var alerts = AlertService.Alerts.Items.Where(alert => alert.Symbol == Stock.Symbol).ToList();
            if (alerts.Count == 0)
            {
                return;
            }

            if (withConfirmation &&
                !ConfirmationService.ShowConfirmationBox(LocalizationResources.MessageConfirmationCaption, $"Remove the {alerts.Count} alert(s) of {Stock.Symbol}?"))
            {
                return;
            }

            foreach (var alert in alerts)
            {
                AlertService.RemoveAlert(alert);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            DataService.Dispose();
        }

        protected override void OnStockChanged(StockInfo previous, StockInfo current)
        {
            Settings.Stock = current.Symbol;
            LoadBars();
        }

        /// <summary>
        /// A saved layout reopens the chart on its symbol.
        /// </summary>
        protected override void OnSettingsImported()
        {
            ChangeSymbol(Settings.Stock);
            LoadIndicators();
        }

        private void PlaceDrawing(DrawingType type)
        {
            _component?.PlaceDrawing(type);
        }

        /// <summary>
        /// A drawing placed on the component joins the chart's drawings.
        /// </summary>
        private void OnDrawingPlaced(DrawingObject drawing)
        {
            DrawingTools.Add(new DrawingToolModel(drawing.Type, drawing));
        }

        /// <summary>
        /// Hands the component a mark for each open alert, working order and position of the
        /// symbol.
        /// </summary>
        private void UpdateMarks()
        {
            if (_component == null)
            {
                return;
            }

            _component.Marks = Alerts.Where(alert => !alert.IsClosed).Select(alert => new Mark(MarkType.Alert, double.CreateChecked(alert.Price)))
                                     .Concat(PendingOrders.Select(order => new Mark(MarkType.Order, DataService.GetPrice(order))))
                                     .Concat(Positions.Select(position => new Mark(MarkType.Position, DataService.GetPrice(position))))
                                     .ToList();
        }

        /// <summary>
        /// Shows the indicators of the settings and hands them to the component.
        /// </summary>
        private void LoadIndicators()
        {
            Indicators = Settings.Indicators.ToList();
            _component?.Indicators.Clear();
            _component?.Indicators.AddRange(Indicators);
        }

        private void LoadBars()
        {
            if (!string.IsNullOrEmpty(Stock.Symbol))
            {
                DataService.Load(Stock, Period);
            }
        }

        private void OnBarsLoaded(IReadOnlyList<Bar> bars)
        {
            lock (_barsSync)
            {
                var stock = new ChartStock(Stock.Symbol);
                HistoricalBars.Load(stock, bars);
                _component?.HistoricalBars.Load(stock, bars);
            }

            _barsChanged.OnNext(Unit.Default);
        }

        private void OnBarUpdated(Bar bar)
        {
            lock (_barsSync)
            {
                HistoricalBars.Update(bar);
                _component?.HistoricalBars.Update(bar);
            }

            _barsChanged.OnNext(Unit.Default);
        }

        #endregion
    }
}
