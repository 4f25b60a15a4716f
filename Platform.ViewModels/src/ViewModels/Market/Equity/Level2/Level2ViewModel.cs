/*
 * The equity Level2 view model. The base subscribes the stock with EquitySubscriptionDataType.All,
 * and the bid and ask sides of the processor's order book cache are bound into sorted collections.
 * Row actions write straight into OrderExecutionComponent.Entry, and ShowFastOrderEntry prices a
 * copied entry from a row. Seven merged streams (stock, locates, positions, hard-to-borrow list)
 * all trigger UpdateShortShares, which raises OnShortSharesChanged only when a value changed. The
 * routes list seeds the settings' routes to iterate once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;

using DynamicData;
using DynamicData.Binding;

using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Management;
using DradaLix.Platform.Equity.Market;
using DradaLix.Platform.Equity.Models.MarketData.Level2;
using DradaLix.Platform.Equity.Utility;
using DradaLix.Platform.Models;
using DradaLix.Shared;

using Platform.Shared.Enums;
using Platform.Shared.Interfaces;
using Platform.Shared.Managers;
using Platform.Shared.Messages;
using Platform.Shared.Models;
using Platform.Shared.Settings.Market;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.FastOrderView;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.Level2OrderEntryView;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Market.Equity.Level2
{
    /// <summary>
    /// The equity Level2 widget. Its symbol's book comes from the order book cache of the
    /// symbol's EquityStockProcessor (subscribed through EquityMarketStockManager, which asks the
    /// market requests service for the symbol); a click on a row's price, size or MMID fills the
    /// order-entry strip, a double-click opens the fast order pop-up. A hard-to-borrow symbol shows
    /// its located and still available short shares.
    /// </summary>
    [Export(typeof(ILevel2ViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class Level2ViewModel : MarketStockViewModelBase<Level2WidgetSettingsModel, IEquityMarketRequestsService, EquityStockProcessor, EquitySubscriptionDataType>, ILevel2ViewModel
    {
        #region Constructors

        [ImportingConstructor]
        public Level2ViewModel(EquityMarketStockManager marketStockManager, EquityOrderExecutionComponent orderExecutionComponent,
                               LocateOrdersService locateOrdersService, EquityPositionService positionService, RoutesManager routesManager)
            : base(marketStockManager, EquitySubscriptionDataType.All)
        {
            OrderExecutionComponent = orderExecutionComponent;
            LocateOrdersService = locateOrdersService;
            PositionService = positionService;

            // Bids are sorted by price descending and asks ascending, so index 0 of each side is
            // its best price. For example, bids 10.02 and 10.01 list 10.02 first, and asks 10.03
            // and 10.04 list 10.03 first. ShowFastOrderEntry reads rows by these sorted indexes.
            BidRecords = BindBookSide(stockProcessor => stockProcessor.OrderBookCache.BidRecords, SortExpressionComparer<Level2RecordModel>.Descending(record => record.Price));
            // Both sides come from the same processor's OrderBookCache through BindBookSide, which
            // receives the selector and the comparer.
            AskRecords = BindBookSide(stockProcessor => stockProcessor.OrderBookCache.AskRecords, SortExpressionComparer<Level2RecordModel>.Ascending(record => record.Price));

            // The short-sale state follows the symbol, its locates, its positions and the
            // hard-to-borrow list.
            Subscriptions.Add(Observable.Merge(this.WhenAnyValue(x => x.Stock).Select(_ => Unit.Default),
                                               locateOrdersService.Records.Connect().WhenAnyPropertyChanged().Select(_ => Unit.Default),
                                               locateOrdersService.Records.Connect().Select(_ => Unit.Default),
                                               positionService.Records.Connect().WhenAnyPropertyChanged().Select(_ => Unit.Default),
                                               positionService.Records.Connect().Select(_ => Unit.Default),
                                               locateOrdersService.HardToBorrowSymbols.Connect().Select(_ => Unit.Default),
                                               Observable.FromEvent(handler => locateOrdersService.OnHardToBorrowSymbolsChanged += handler,
                                                                    handler => locateOrdersService.OnHardToBorrowSymbolsChanged -= handler))
                                        .Subscribe(_ => UpdateShortShares()));

            // The routes hotkey cycles through the account's routes until the user picks some.
            Subscriptions.Add(routesManager.CurrentAccountAvailableRoutes.Connect()
                                           .ObserveOn(RxApp.MainThreadScheduler)
                                           .Subscribe(_ => FillRoutesToIterate(routesManager.CurrentAccountAvailableRoutes.Items)));
        }

        #endregion

        #region Events

        /// <summary>
        /// Carries no data; handlers read IsCurrentStockHardToBorrow, ShortLocatedShares and
        /// ShortAvailableShares after it fires.
        /// </summary>
        public event Action OnShortSharesChanged;

        #endregion

        #region Properties

        private EquityOrderExecutionComponent OrderExecutionComponent { get; }

        private LocateOrdersService LocateOrdersService { get; }

        private EquityPositionService PositionService { get; }

        public override TradingType TradingType => TradingType.Equity;

        /// <summary>
        /// The same component exposed through the Level2 interface, so callers outside this class
        /// use that interface.
        /// </summary>
        public ILevel2OrderExecutionComponent Level2OrderExecutionComponent => OrderExecutionComponent;

        public ReadOnlyObservableCollection<Level2RecordModel> BidRecords { get; }

        public ReadOnlyObservableCollection<Level2RecordModel> AskRecords { get; }

        [Reactive]
        public bool IsCurrentStockHardToBorrow { get; private set; }

        /// <summary>
        /// Executed located shares minus the symbol's short position shares. There is no floor, so
        /// it goes below zero when short positions exceed located shares.
        /// </summary>
        [Reactive]
        public int ShortAvailableShares { get; private set; }

        /// <summary>
        /// Sum of ExecutedShares over the locate records whose Symbol equals the current symbol.
        /// </summary>
        [Reactive]
        public int ShortLocatedShares { get; private set; }

        #endregion

        #region Methods

        public override void AddComponent(IComponent component)
        {
            base.AddComponent(component);

            // WhenAnyValue emits the current Settings at once and again whenever the object is
            // replaced, so the settings view model always edits this widget's settings. The
            // subscription is kept in Subscriptions.
            if (component is Level2SettingsViewModel settingsViewModel)
            {
                Subscriptions.Add(this.WhenAnyValue(x => x.Settings).Subscribe(settings => settingsViewModel.Settings = settings));
            }
        }

        /// <summary>
        /// Writes straight into the shared entry with no check; the same holds for the destination
        /// and price setters below.
        /// </summary>
        public void SetSharesToOrderEntry(int shares)
        {
            OrderExecutionComponent.Entry.Shares = shares;
        }

        public void SetDestinationToOrderEntry(string destination)
        {
            OrderExecutionComponent.Entry.Destination = destination;
        }

        public void SetPriceToOrderEntry(double price)
        {
            OrderExecutionComponent.Entry.Price = price;
        }

        public void ShowFastOrderEntry(FastOrderArgs args)
        {
            // A buy reads the bid side and a sell reads the ask side. An index below zero or at or
            // past Count, as when the book shrank after the click, returns without showing
            // anything.
            var records = args.Side == EquityOrderSide.Buy ? BidRecords : AskRecords;
            if (args.Index < 0 || args.Index >= records.Count)
            {
                return;
            }

            // The entry passed to the pop-up comes from CopyEntry with the requested side. It is
            // then forced to a limit order at the chosen row's price, so a Buy at index 0 takes
            // the highest bid.
            var entry = EquityOrderExecutionComponent.CopyEntry(OrderExecutionComponent.Entry, args.Side);
            entry.OrderType = EquityOrderType.Limit;
            entry.Price = records[args.Index].Price;

            // The view is fetched from the composition container on each call, and its ViewModel
            // shows the entry.
            var view = CompositionContainerManager.Instance.GetExportedValue<IViewFor<IFastOrderEntryViewModel>>();
            view.ViewModel.Show(entry);
        }

        public override void Dispose()
        {
            // The order execution component is disposed before the base class.
            OrderExecutionComponent.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// Watches the new symbol's book and makes it the entry's symbol.
        /// </summary>
        protected override void OnStockChanged(StockInfo previous, StockInfo current)
        {
            // The base runs first. The order entry's symbol and the saved symbol then follow the
            // new stock.
            base.OnStockChanged(previous, current);

            OrderExecutionComponent.Entry.Symbol = current.Symbol;
            Settings.Stock = current.Symbol;
        }

        /// <summary>
        /// A saved layout reopens the widget on its symbol.
        /// </summary>
        protected override void OnSettingsImported()
        {
            // Passes the saved symbol, with no exchange, to ChangeSymbol.
            ChangeSymbol(Settings.Stock);
        }

        /// <summary>
        /// Located shares are those of the symbol's executed locates; the available ones are what
        /// the symbol's short positions have not used of them. The view re-captions itself when
        /// they change.
        /// </summary>
        private void UpdateShortShares()
        {
            // Example: locates for the symbol with 300 and 200 executed shares give 500 located. A
            // SellShort position of 200 leaves 300 available. An empty symbol is never hard to
            // borrow, and positions on other sides are not counted.
            var symbol = Stock.Symbol;
            var isHardToBorrow = !string.IsNullOrEmpty(symbol) && LocateOrdersService.HardToBorrowSymbols.Items.Contains(symbol);
            var locatedShares = LocateOrdersService.Records.Items.Where(locate => locate.Symbol == symbol).Sum(locate => locate.ExecutedShares);
            var availableShares = locatedShares - PositionService.Records.Items.Where(position => position.Symbol == symbol && position.Side == EquityOrderSide.SellShort)
                                                                             .Sum(position => position.Shares);

            // Returns when none of the three values changed. This keeps the many record-change
            // notifications from raising OnShortSharesChanged repeatedly.
            if (isHardToBorrow == IsCurrentStockHardToBorrow && locatedShares == ShortLocatedShares && availableShares == ShortAvailableShares)
            {
                return;
            }

            IsCurrentStockHardToBorrow = isHardToBorrow;
            ShortLocatedShares = locatedShares;
            ShortAvailableShares = availableShares;

            OnShortSharesChanged?.Invoke();
        }

        private void FillRoutesToIterate(IEnumerable<string> routes)
        {
            // Only an empty list is filled, so routes already saved or imported, and their
            // selection, are kept. Once any routes are listed, later changes to the account's
            // routes add nothing. Every route added starts selected.
            if (Settings.RoutesToIterate.Count > 0)
            {
                return;
            }

            foreach (var route in routes)
            {
                Settings.RoutesToIterate.Add(new RouteToIterate { Route = route, IsSelected = true });
            }
        }

        #endregion
    }
}
