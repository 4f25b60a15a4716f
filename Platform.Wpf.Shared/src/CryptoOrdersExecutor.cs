/*
 * Sends crypto orders for hotkeys and the shell. The base class gets the pending and position
 * records and three sending methods of the order execution service, used for its close and cancel
 * actions. SendOrder builds an order from the current account, the symbol's level 1 prices and the
 * account's first available route.
 */
using System.ComponentModel.Composition;
using System.Linq;
using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Crypto.Extensions;
using DradaLix.Platform.Crypto.Management;
using DradaLix.Platform.Crypto.Market;
using DradaLix.Platform.Crypto.Models.ExecutionData;
using DradaLix.Platform.Crypto.Utility;
using DradaLix.Platform.Models;
using DradaLix.Shared;

namespace Platform.Wpf.Shared
{
    /// <summary>
    /// The crypto orders that hotkeys and the shell send, as <see cref="OrdersExecutor"/> does for
    /// equities, through CryptoOrderExecutionService.
    /// </summary>
    [Export(typeof(CryptoOrdersExecutor))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CryptoOrdersExecutor : OrdersExecutorBase<CryptoPendingOrderRecord, CryptoPositionRecordModel>
    {
        #region Constructors

        /// <summary>
        /// The base gets the record sources and the close and cancel delegates, and this class
        /// keeps the remaining services for SendOrder.
        /// </summary>
        [ImportingConstructor]
        public CryptoOrdersExecutor(CryptoOrderExecutionService orderExecutionService, CryptoPendingService pendingService,
                                    CryptoPositionService positionService, CryptoAccountService accountService,
                                    CryptoRoutesManager routesManager, CryptoMarketStockManager marketStockManager)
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

        private CryptoOrderExecutionService OrderExecutionService { get; }

        private CryptoAccountService AccountService { get; }

        private CryptoRoutesManager RoutesManager { get; }

        private CryptoMarketStockManager MarketStockManager { get; }

        #endregion

        #region Methods

        /// <summary>
        /// An order of the current account on the first route of the account, priced at the best
        /// bid for a buy and at the best ask for a sell.
        /// </summary>
        public void SendOrder(string symbol, CryptoOrderSide side, CryptoOrderType orderType, CryptoTimeInForce tif, decimal quantity)
        {
            // The stock is looked up by symbol with an empty exchange. With no stock or no level 1
            // data the price is 0. A buy takes BboBidPrice and a sell BboAskPrice, so with bid
            // 100.5 and ask 100.7 a buy is priced 100.5.
            var level1Data = MarketStockManager.GetStock(new StockInfo(symbol, string.Empty))?.Level1Data;
            var price = level1Data == null ? 0 : side == CryptoOrderSide.Buy ? level1Data.BboBidPrice : level1Data.BboAskPrice;

            // The same price fills both Price and StopPrice whatever the order type. AccountName
            // is null when there is no current account, and Exchange is null when the account has
            // no routes. The quantity goes into Shares.
            OrderExecutionService.SendOrder(new CryptoOrderEntryModel
            {
                AccountName = AccountService.CurrentAccount?.AccountName,
                Symbol = symbol,
                OrderSide = side,
                OrderType = orderType,
                Tif = tif,
                Shares = quantity,
                Price = price,
                StopPrice = price,
                Exchange = RoutesManager.CurrentAccountAvailableRoutes.Items.FirstOrDefault()
            });
        }

        #endregion
    }
}
