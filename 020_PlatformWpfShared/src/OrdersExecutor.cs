namespace Platform.Wpf.Shared
{
    using System.ComponentModel.Composition;
    using System.Linq;
    using DradaLix.Platform.Equity.Execution;
    using DradaLix.Platform.Equity.Extensions;
    using DradaLix.Platform.Equity.Management;
    using DradaLix.Platform.Equity.Market;
    using DradaLix.Platform.Equity.Models.ExecutionData;
    using DradaLix.Platform.Equity.Utility;
    using DradaLix.Shared;

    /// <summary>
    /// The equity orders that hotkeys and the shell send: an order made from a few parameters,
    /// closing positions and cancelling pending orders. Orders go through
    /// EquityOrderExecutionService, so an invalid one is refused there with its message.
    /// </summary>
    [Export(typeof(OrdersExecutor))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class OrdersExecutor
    {
        #region Constructors

        [ImportingConstructor]
        public OrdersExecutor(EquityOrderExecutionService orderExecutionService, EquityPendingService pendingService,
                              EquityPositionService positionService, AccountService accountService, RoutesManager routesManager,
                              EquityMarketStockManager marketStockManager)
        {
            OrderExecutionService = orderExecutionService;
            PendingService = pendingService;
            PositionService = positionService;
            AccountService = accountService;
            RoutesManager = routesManager;
            MarketStockManager = marketStockManager;
        }

        #endregion

        #region Properties

        private EquityOrderExecutionService OrderExecutionService { get; }

        private EquityPendingService PendingService { get; }

        private EquityPositionService PositionService { get; }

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
            return PositionService.Records.Items
                                  .Where(position => position.AccountName == AccountService.CurrentAccount?.AccountName && position.Symbol == symbol)
                                  .Select(position => position.Shares)
                                  .FirstOrDefault();
        }

        public void CloseAllPositions(bool cancelPendingOrders)
        {
            OrderExecutionService.SendClosePositionsMessage(PositionService.Records.Items.ToList(), cancelPendingOrders);
        }

        public void CancelAllPendingOrders()
        {
            OrderExecutionService.SendCancelPendingOrdersMessage(PendingService.Records.Items.ToList());
        }

        /// <summary>
        /// The oldest pending order.
        /// </summary>
        public void CancelFirstPendingOrder()
        {
            var pendingOrder = PendingService.Records.Items.OrderBy(pending => pending.GenerateTime).FirstOrDefault();
            if (pendingOrder != null)
            {
                OrderExecutionService.SendCancelPendingOrderMessage(pendingOrder);
            }
        }

        /// <summary>
        /// The newest pending order.
        /// </summary>
        public void CancelLastPendingOrder()
        {
            var pendingOrder = PendingService.Records.Items.OrderBy(pending => pending.GenerateTime).LastOrDefault();
            if (pendingOrder != null)
            {
                OrderExecutionService.SendCancelPendingOrderMessage(pendingOrder);
            }
        }

        public void CancelAllSymbolPendingOrders(string symbol)
        {
            OrderExecutionService.SendCancelPendingOrdersMessage(PendingService.Records.Items.Where(pending => pending.Symbol == symbol).ToList());
        }

        #endregion
    }
}
