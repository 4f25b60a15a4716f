/*
 * Turns crypto chart alerts into exchange orders. The base class receives a price stream built
 * from each print's decimal price, a matching unsubscribe call and the current account's available
 * routes. When an alert fires, the base calls SendOrder, which fills a limit order from the alert
 * and the fired price and passes it to the execution service. The account name is read at send
 * time, so it follows whichever account is current then, not the one at construction.
 */
using System.ComponentModel.Composition;
using System.Reactive.Linq;

using DradaLix.Chart.Common.Alerts;
using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Crypto.Management;
using DradaLix.Platform.Crypto.Market;
using DradaLix.Platform.Crypto.Models.ExecutionData;
using DradaLix.Platform.Crypto.Utility;
using DradaLix.Shared;

using Platform.Shared.Services;
using Platform.ViewModels.Chart.Models;
using Platform.ViewModels.ViewModels.Market.Crypto.OrderBook;

namespace Platform.ViewModels.Chart.Services
{
    /// <summary>
    /// The crypto price alerts: prints from CryptoMarketStockManager, orders through
    /// CryptoOrderExecutionService on the current account, the destination being the exchange.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CryptoChartAlertService : ChartAlertServiceBase<decimal>
    {
        #region Constructors

        /// <summary>
        /// Subscribe and Unsubscribe both pass AllData, so the two calls stay paired for the same
        /// subscriber and stock.
        /// </summary>
        [ImportingConstructor]
        public CryptoChartAlertService(INotificationService notificationService,
                                       CryptoMarketStockManager marketStockManager,
                                       CryptoOrderExecutionService orderExecutionService,
                                       CryptoAccountService accountService,
                                       CryptoRoutesManager routesManager)
            : base(notificationService,
                   (subscriber, stock) => marketStockManager.Subscribe(subscriber, stock, CryptoOrderBookViewModel.AllData).Print.Select(print => print.Price),
                   (subscriber, stock) => marketStockManager.Unsubscribe(subscriber, stock, CryptoOrderBookViewModel.AllData),
                   routesManager.CurrentAccountAvailableRoutes)
        {
            OrderExecutionService = orderExecutionService;
            AccountService = accountService;
        }

        #endregion

        #region Properties

        private CryptoOrderExecutionService OrderExecutionService { get; }

        private CryptoAccountService AccountService { get; }

        #endregion

        #region Methods

        /// <summary>
        /// A day limit order of the alert's quantity at the price.
        /// </summary>
        protected override void SendOrder(AlertModel<decimal> alert, decimal price)
        {
            var order = CryptoOrderEntryModel.Default;
            // With no current account the name is null, and the order is still sent with that null
            // name.
            order.AccountName = AccountService.CurrentAccount?.AccountName;
            order.Symbol = alert.Symbol;
            order.Exchange = alert.Destination;
            // Every alert type other than Buy becomes a sell.
            order.OrderSide = alert.AlertType == AlertType.Buy ? CryptoOrderSide.Buy : CryptoOrderSide.Sell;
            order.OrderType = CryptoOrderType.Limit;
            order.Price = price;
            // The decimal quantity is passed as is, while the equity alert service truncates its
            // quantity to whole shares.
            order.Shares = alert.Shares;

            OrderExecutionService.SendOrder(order);
        }

        #endregion
    }
}
