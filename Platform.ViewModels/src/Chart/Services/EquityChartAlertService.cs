/*
 * Turns equity chart alerts into orders. The base class receives a stream of print prices, the
 * matching Print unsubscribe and the current account's available routes. When an alert fires, the
 * base calls SendOrder, which fills a limit order from the alert and the fired price and passes it
 * to the execution service. The account name is read at send time rather than at construction.
 */
using System.ComponentModel.Composition;
using System.Reactive.Linq;

using DradaLix.Chart.Common.Alerts;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Management;
using DradaLix.Platform.Equity.Market;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Equity.Utility;
using DradaLix.Shared;

using Platform.Shared.Services;
using Platform.ViewModels.Chart.Models;

namespace Platform.ViewModels.Chart.Services
{
    /// <summary>
    /// The equity price alerts: prints from EquityMarketStockManager, orders through
    /// EquityOrderExecutionService on the current account.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class EquityChartAlertService : ChartAlertServiceBase<double>
    {
        #region Constructors

        /// <summary>
        /// Subscribe and unsubscribe both use the Print data type, so the two calls stay paired.
        /// </summary>
        [ImportingConstructor]
        public EquityChartAlertService(INotificationService notificationService,
                                       EquityMarketStockManager marketStockManager,
                                       EquityOrderExecutionService orderExecutionService,
                                       AccountService accountService,
                                       RoutesManager routesManager)
            : base(notificationService,
                   (subscriber, stock) => marketStockManager.Subscribe(subscriber, stock, EquitySubscriptionDataType.Print).Print.Select(print => print.Price),
                   (subscriber, stock) => marketStockManager.Unsubscribe(subscriber, stock, EquitySubscriptionDataType.Print),
                   routesManager.CurrentAccountAvailableRoutes)
        {
            OrderExecutionService = orderExecutionService;
            AccountService = accountService;
        }

        #endregion

        #region Properties

        private EquityOrderExecutionService OrderExecutionService { get; }

        private AccountService AccountService { get; }

        #endregion

        #region Methods

        /// <summary>
        /// A day limit order of the alert's shares at the price.
        /// </summary>
        protected override void SendOrder(AlertModel<double> alert, double price)
        {
            var order = EquityOrderEntryModel.Default;
            // Null when no account is current, and the order is still sent with that null name.
            order.AccountName = AccountService.CurrentAccount?.AccountName;
            order.Symbol = alert.Symbol;
            order.Destination = alert.Destination;
            // Every alert type other than Buy becomes a sell.
            order.OrderSide = alert.AlertType == AlertType.Buy ? EquityOrderSide.Buy : EquityOrderSide.Sell;
            order.OrderType = EquityOrderType.Limit;
            order.Price = price;
            // The cast truncates toward zero, so a quantity of 150.9 becomes 150 shares and
            // anything below 1 becomes 0.
            order.Shares = (int)alert.Shares;

            OrderExecutionService.SendOrder(order);
        }

        #endregion
    }
}
