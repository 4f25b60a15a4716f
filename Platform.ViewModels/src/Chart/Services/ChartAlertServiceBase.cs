using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

using DradaLix.Chart.Common.Alerts;
using DradaLix.Platform;
using DradaLix.Platform.Models;

using DynamicData;

using Platform.Shared.Services;
using Platform.ViewModels.Chart.Models;

namespace Platform.ViewModels.Chart.Services
{
    /// <summary>
    /// The price alerts of one market, shared by its charts and alert managers. The service
    /// follows the prints of every symbol with an open alert; a print that reaches an alert's
    /// price (the previous print was on the other side, or the print is at the price) closes
    /// the alert, tells the user and, for a Buy or Sell alert, sends its order.
    /// </summary>
    /// <typeparam name="TPrice">The market's price type.</typeparam>
    public abstract class ChartAlertServiceBase<TPrice>
        where TPrice : struct, INumber<TPrice>
    {
        #region Fields

        private readonly object _sync = new object();

        private readonly SourceCache<AlertModel<TPrice>, long> _alerts = new SourceCache<AlertModel<TPrice>, long>(alert => alert.Id);

        /// <summary>
        /// The symbols followed, with their print subscription and last print price.
        /// </summary>
        private readonly Dictionary<string, SymbolPrints> _symbols = new Dictionary<string, SymbolPrints>();

        #endregion

        #region Constructors

        /// <param name="subscribePrints">Follows the print prices of the stock for the subscriber.</param>
        protected ChartAlertServiceBase(INotificationService notificationService,
                                        Func<object, StockInfo, IObservable<TPrice>> subscribePrints,
                                        Action<object, StockInfo> unsubscribePrints,
                                        IObservableList<string> destinations)
        {
            NotificationService = notificationService;
            SubscribePrints = subscribePrints;
            UnsubscribePrints = unsubscribePrints;
            Destinations = destinations;
            Alerts = _alerts.AsObservableCache();
        }

        #endregion

        #region Properties

        public IObservableCache<AlertModel<TPrice>, long> Alerts { get; }

        /// <summary>
        /// The routes an alert's order can go to (those of the current account).
        /// </summary>
        public IObservableList<string> Destinations { get; }

        private INotificationService NotificationService { get; }

        private Func<object, StockInfo, IObservable<TPrice>> SubscribePrints { get; }

        private Action<object, StockInfo> UnsubscribePrints { get; }

        #endregion

        #region Methods

        public void AddAlert(AlertModel<TPrice> alert)
        {
            lock (_sync)
            {
                alert.Id = IdGenerator.GenerateLong();
                alert.IsClosed = false;
                _alerts.AddOrUpdate(alert);
                UpdateSymbols();
            }
        }

        public void RemoveAlert(AlertModel<TPrice> alert)
        {
            lock (_sync)
            {
                _alerts.Remove(alert);
                UpdateSymbols();
            }
        }

        /// <summary>
        /// Takes the alert's edited values: the lists show them again and the price is watched
        /// from the next print on.
        /// </summary>
        public void UpdateAlert(AlertModel<TPrice> alert)
        {
            lock (_sync)
            {
                if (_alerts.Lookup(alert.Id).HasValue)
                {
                    _alerts.AddOrUpdate(alert);
                    UpdateSymbols();
                }
            }
        }

        /// <summary>
        /// Sends the order of a Buy or Sell alert.
        /// </summary>
        protected abstract void SendOrder(AlertModel<TPrice> alert, TPrice price);

        /// <summary>
        /// Follows exactly the symbols that have open alerts.
        /// </summary>
        private void UpdateSymbols()
        {
            var watched = _alerts.Items.Where(alert => !alert.IsClosed).Select(alert => alert.Symbol).ToHashSet();

            foreach (var symbol in _symbols.Keys.Where(symbol => !watched.Contains(symbol)).ToList())
            {
                _symbols[symbol].Subscription.Dispose();
                UnsubscribePrints(this, _symbols[symbol].Stock);
                _symbols.Remove(symbol);
            }

            foreach (var symbol in watched.Where(symbol => !_symbols.ContainsKey(symbol)))
            {
                var prints = new SymbolPrints(new StockInfo(symbol, string.Empty));
                _symbols[symbol] = prints;
                prints.Subscription = SubscribePrints(this, prints.Stock).Subscribe(price => OnPrint(prints, price));
            }
        }

        private void OnPrint(SymbolPrints prints, TPrice price)
        {
            List<AlertModel<TPrice>> reached;
            lock (_sync)
            {
                var previous = prints.LastPrice;
                prints.LastPrice = price;
                reached = _alerts.Items
                                 .Where(alert => !alert.IsClosed && alert.Symbol == prints.Stock.Symbol && IsReached(alert.Price, previous, price))
                                 .ToList();
                if (reached.Count == 0)
                {
                    return;
                }

                foreach (var alert in reached)
                {
                    alert.IsClosed = true;
                }

                _alerts.AddOrUpdate(reached);
                UpdateSymbols();
            }

            foreach (var alert in reached)
            {
                NotificationService.ShowNotification(new Notification("Alert", $"{alert.Symbol} reached {alert.Price}."));
                if (alert.AlertType != AlertType.Intangible)
                {
                    SendOrder(alert, alert.Price + alert.PriceShift);
                }
            }
        }

        private static bool IsReached(TPrice alertPrice, TPrice? previous, TPrice price)
        {
            return price == alertPrice ||
                   previous.HasValue && (previous.Value < alertPrice && price > alertPrice || previous.Value > alertPrice && price < alertPrice);
        }

        #endregion

        #region Nested types

        private sealed class SymbolPrints
        {
            public SymbolPrints(StockInfo stock)
            {
                Stock = stock;
            }

            public StockInfo Stock { get; }

            public IDisposable Subscription { get; set; }

            public TPrice? LastPrice { get; set; }
        }

        #endregion
    }
}
