using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Numerics;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using DradaLix.Chart.Common.Alerts;

using DynamicData;
using DynamicData.Binding;

using Platform.Shared.Interfaces;
using Platform.ViewModels.Chart.Models;
using Platform.ViewModels.Chart.Services;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.Chart.ViewModels.Alerts
{
    /// <summary>
    /// The alert manager: every alert of the market, newest first, to edit or remove. Attached to
    /// a chart, it takes the chart's symbol as the one a new alert starts with.
    /// </summary>
    /// <typeparam name="TAlertService">The market's alert service.</typeparam>
    /// <typeparam name="TPrice">The market's price type.</typeparam>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AlertManagerViewModel<TAlertService, TPrice> : ReactiveObject, IComponent, IDisposable
        where TAlertService : ChartAlertServiceBase<TPrice>
        where TPrice : struct, INumber<TPrice>
    {
        #region Fields

        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

        private readonly ReadOnlyObservableCollection<AlertModel<TPrice>> _alerts;

        private readonly ReadOnlyObservableCollection<string> _destinations;

        #endregion

        #region Constructors

        [ImportingConstructor]
        public AlertManagerViewModel(TAlertService alertService)
        {
            AlertService = alertService;
            CurrentSymbol = string.Empty;

            _subscriptions.Add(AlertService.Alerts.Connect()
                                           .Sort(SortExpressionComparer<AlertModel<TPrice>>.Descending(alert => alert.Time))
                                           .ObserveOn(RxApp.MainThreadScheduler)
                                           .Bind(out _alerts)
                                           .Subscribe());
            _subscriptions.Add(AlertService.Destinations.Connect()
                                           .ObserveOn(RxApp.MainThreadScheduler)
                                           .Bind(out _destinations)
                                           .Subscribe());
        }

        #endregion

        #region Events

        /// <summary>
        /// Asks the view to close: the chart the manager belongs to is gone.
        /// </summary>
        public event EventHandler CloseView;

        #endregion

        #region Properties

        public ReadOnlyObservableCollection<AlertModel<TPrice>> Alerts => _alerts;

        [Reactive]
        public AlertModel<TPrice> SelectedAlert { get; set; }

        /// <summary>
        /// The symbol of the chart the manager belongs to, empty for a manager of its own.
        /// </summary>
        [Reactive]
        public string CurrentSymbol { get; set; }

        public IReadOnlyList<AlertType> AlertTypes { get; } = Enum.GetValues<AlertType>();

        public ReadOnlyObservableCollection<string> Destinations => _destinations;

        private TAlertService AlertService { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Follows the symbol of the chart it is attached to.
        /// </summary>
        public void AddComponent(IComponent component)
        {
            if (component is IChartViewModel chart)
            {
                _subscriptions.Add(chart.WhenAnyValue(x => x.Stock).Subscribe(stock => CurrentSymbol = stock.Symbol));
            }
        }

        public void RemoveAlert()
        {
            if (SelectedAlert != null)
            {
                AlertService.RemoveAlert(SelectedAlert);
            }
        }

        /// <summary>
        /// Takes the values the view wrote into the selected alert.
        /// </summary>
        public void UpdateAlert()
        {
            if (SelectedAlert != null)
            {
                AlertService.UpdateAlert(SelectedAlert);
            }
        }

        public void Dispose()
        {
            CloseView?.Invoke(this, EventArgs.Empty);
            _subscriptions.Dispose();
        }

        #endregion
    }
}
