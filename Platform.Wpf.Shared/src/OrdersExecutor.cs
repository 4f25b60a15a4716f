using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DynamicData;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Extensions;
using DradaLix.Platform.Equity.Management;
using DradaLix.Platform.Equity.Market;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Equity.Utility;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Shared;

namespace Platform.Wpf.Shared
{
    /// <summary>
    /// The equity orders that hotkeys and the shell send: an order made from a few parameters,
    /// closing positions and cancelling pending orders. Orders go through
    /// EquityOrderExecutionService, so an invalid one is refused there with its message.
    /// </summary>
    [Export(typeof(OrdersExecutor))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class OrdersExecutor : OrdersExecutorBase<EquityPendingOrderRecord, EquityPositionRecordModel>
    {
        #region Constructors

        [ImportingConstructor]
        public OrdersExecutor(EquityOrderExecutionService orderExecutionService, EquityPendingService pendingService,
                              EquityPositionService positionService, AccountService accountService, RoutesManager routesManager,
                              EquityMarketStockManager marketStockManager)
            : base(pendingService.Records, positionService.Records, orderExecutionService.SendClosePositionsMessage,
                   orderExecutionService.SendCancelPendingOrdersMessage, orderExecutionService.SendCancelPendingOrderMessage)
        {
            OrderExecutionService = orderExecutionService;
            AccountService = accountService;
            RoutesManager = routesManager;
            MarketStockManager = marketStockManager;
        }

        #endregion

        #region Properties

        private EquityOrderExecutionService OrderExecutionService { get; }

        private AccountService AccountService { get; }

        private RoutesManager RoutesManager { get; }

        private EquityMarketStockManager MarketStockManager { get; }

        #endregion

        #region Methods

        /// <summary>
        /// An order of the current account. Limit and stop prices start at the best bid for a buy
        /// and at the best ask for a sell, as the order entries seed them, plus the shift; a
        /// symbol nobody watches has no prices, so such an order is refused for its price. With no
        /// destination the first route of the account is taken.
        /// </summary>
        public EquityOrderEntryModel CreateOrderEntry(string symbol, EquityOrderSide side, EquityOrderType orderType,
                                                      EquityTimeInForce tif, int shares, double priceShift, string destination)
        {
            var level1Data = MarketStockManager.GetStock(symbol)?.Level1Data;
            var price = level1Data == null ? 0 : (side == EquityOrderSide.Buy ? level1Data.BboBidPrice : level1Data.BboAskPrice) + priceShift;

            return new EquityOrderEntryModel
            {
                AccountName = AccountService.CurrentAccount?.AccountName,
                Symbol = symbol,
                OrderSide = side,
                OrderType = orderType,
                Tif = tif,
                Shares = shares,
                Price = price,
                StopPrice = price,
                Destination = string.IsNullOrEmpty(destination) ? RoutesManager.CurrentAccountAvailableRoutes.Items.FirstOrDefault() : destination
            };
        }

        public void SendOrder(EquityOrderEntryModel orderEntry)
        {
            OrderExecutionService.SendOrder(orderEntry);
        }

        /// <summary>
        /// The shares the current account holds in the symbol, 0 without a position.
        /// </summary>
        public int GetPositionShares(string symbol)
        {
            return Positions.Items
                            .Where(position => position.AccountName == AccountService.CurrentAccount?.AccountName && position.Symbol == symbol)
                            .Select(position => position.Shares)
                            .FirstOrDefault();
        }

        #endregion
    }

    /// <summary>
    /// What the equity and crypto executors share: closing the positions and cancelling the
    /// pending orders of their market through its order execution service's messages.
    /// </summary>
    public abstract class OrdersExecutorBase<TPending, TPosition>
        where TPending : PendingOrderRecord
    {
        #region Constructors

        protected OrdersExecutorBase(IObservableCache<TPending, long> pendings, IObservableCache<TPosition, string> positions,
                                     Action<IList<TPosition>, bool> sendClosePositions, Action<IList<TPending>> sendCancelPendingOrders,
                                     Action<TPending> sendCancelPendingOrder)
        {
            Pendings = pendings;
            Positions = positions;
            SendClosePositions = sendClosePositions;
            SendCancelPendingOrders = sendCancelPendingOrders;
            SendCancelPendingOrder = sendCancelPendingOrder;
        }

        #endregion

        #region Properties

        protected IObservableCache<TPosition, string> Positions { get; }

        private IObservableCache<TPending, long> Pendings { get; }

        private Action<IList<TPosition>, bool> SendClosePositions { get; }

        private Action<IList<TPending>> SendCancelPendingOrders { get; }

        private Action<TPending> SendCancelPendingOrder { get; }

        #endregion

        #region Methods

        public void CloseAllPositions(bool cancelPendingOrders)
        {
            SendClosePositions(Positions.Items.ToList(), cancelPendingOrders);
        }

        public void CancelAllPendingOrders()
        {
            SendCancelPendingOrders(Pendings.Items.ToList());
        }

        /// <summary>
        /// The oldest pending order.
        /// </summary>
        public void CancelFirstPendingOrder()
        {
            var pendingOrder = Pendings.Items.OrderBy(pending => pending.GenerateTime).FirstOrDefault();
            if (pendingOrder != null)
            {
                SendCancelPendingOrder(pendingOrder);
            }
        }

        /// <summary>
        /// The newest pending order.
        /// </summary>
        public void CancelLastPendingOrder()
        {
            var pendingOrder = Pendings.Items.OrderBy(pending => pending.GenerateTime).LastOrDefault();
            if (pendingOrder != null)
            {
                SendCancelPendingOrder(pendingOrder);
            }
        }

        public void CancelAllSymbolPendingOrders(string symbol)
        {
            SendCancelPendingOrders(Pendings.Items.Where(pending => pending.Symbol == symbol).ToList());
        }

        #endregion
    }
}
