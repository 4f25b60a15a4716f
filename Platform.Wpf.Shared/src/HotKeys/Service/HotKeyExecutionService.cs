using System;
using System.ComponentModel.Composition;
using System.Linq;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Extensions;
using DradaLix.Platform.Models.ExecutionData;
using Platform.Shared.Enums;
using Platform.Shared.Models;
using Platform.Shared.Services;
using Platform.Wpf.Shared.HotKeys.Commands;
using Platform.Wpf.Shared.HotKeys.Extensions;

namespace Platform.Wpf.Shared.HotKeys.Service
{
    /// <summary>
    /// Runs the trading hotkeys the views bind: orders for a symbol, closing positions and
    /// cancelling pending orders, on the market the trading type names, and the custom hotkeys
    /// with their own order parameters.
    /// </summary>
    [Export(typeof(HotKeyExecutionService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class HotKeyExecutionService
    {
        #region Constructors

        [ImportingConstructor]
        public HotKeyExecutionService(OrdersExecutor ordersExecutor, CryptoOrdersExecutor cryptoOrdersExecutor, IConfirmationService confirmationService)
        {
            OrdersExecutor = ordersExecutor;
            CryptoOrdersExecutor = cryptoOrdersExecutor;
            ConfirmationService = confirmationService;
        }

        #endregion

        #region Properties

        private OrdersExecutor OrdersExecutor { get; }

        private CryptoOrdersExecutor CryptoOrdersExecutor { get; }

        private IConfirmationService ConfirmationService { get; }

        /// <summary>
        /// Shares of an order a built-in hotkey sends: the tier-1 share step of the trading
        /// settings.
        /// </summary>
        private static int DefaultOrderSize => GlobalSettingsManager.Instance.TradingSettings.CommandsTiersSizeValues[1];

        #endregion

        #region Methods

        /// <summary>
        /// A hotkey of a view without a symbol (positions, pendings, exposure): the order hotkeys
        /// do nothing there.
        /// </summary>
        public void ExecuteHotKey(TradingType tradingType, PlatformCommandId commandId)
        {
            ExecuteHotKey(tradingType, commandId, string.Empty);
        }

        /// <summary>
        /// Crypto goes to the crypto market. Equity and the names the equity views use for it
        /// (Trading, None, Instant, Unspecified, SUPPORTED_BY_PLATFORM, and Mt5 and Real in the
        /// unified views) go to the equity market. Futures, Demo and the rest have no orders here.
        /// </summary>
        public void ExecuteHotKey(TradingType tradingType, PlatformCommandId commandId, string symbol)
        {
            switch (tradingType)
            {
                case TradingType.Crypto:
                    ExecuteCryptoHotKey(commandId, symbol);
                    break;
                case TradingType.Equity:
                case TradingType.Trading:
                case TradingType.None:
                case TradingType.Instant:
                case TradingType.Unspecified:
                case TradingType.SUPPORTED_BY_PLATFORM:
                case TradingType.Mt5:
                case TradingType.Real:
                    ExecuteEquityHotKey(commandId, symbol);
                    break;
            }
        }

        /// <summary>
        /// A custom hotkey's equity order for the symbol. The shares are the hotkey's own size with
        /// "use set-up size", else the size of the widget's entry; with "limit position close"
        /// they are cut to the position held in the symbol, and nothing is sent without one. With
        /// showView the order is shown for confirmation and sent only when confirmed.
        /// </summary>
        public void ExecuteCustomHotKey(TradingHotKeyParameters parameters, string symbol, bool showView)
        {
            if (string.IsNullOrEmpty(symbol))
            {
                return;
            }

            var shares = parameters.UseSetUpSize ? parameters.Size : parameters.WidgetEntrySize;
            if (parameters.LimitPositionClose)
            {
                shares = Math.Min(shares, OrdersExecutor.GetPositionShares(symbol));
                if (shares <= 0)
                {
                    return;
                }
            }

            var destination = string.IsNullOrEmpty(parameters.Destination)
                                  ? parameters.RoutesToIterate?.FirstOrDefault(route => route.IsSelected)?.Route
                                  : parameters.Destination;
            var orderEntry = OrdersExecutor.CreateOrderEntry(symbol, parameters.OrderSide, parameters.OrderType, parameters.Tif,
                                                             shares, parameters.PriceShift, destination);

            if (showView && !ConfirmationService.ShowOrderConfirmationBox(
                    $"{orderEntry.OrderSide} {orderEntry.Shares} {orderEntry.Symbol} {orderEntry.OrderType} {orderEntry.Price} {orderEntry.Destination}"))
            {
                return;
            }

            OrdersExecutor.SendOrder(orderEntry);
        }

        /// <summary>
        /// Sends the order in a widget's entry (price, size, route) on the side of the fast order
        /// command. The entry itself is left as it is.
        /// </summary>
        public void ExecuteFastOrderHotKeyWithEntry(TradingType tradingType, PlatformCommandId commandId, EquityOrderEntryModel entry)
        {
            var orderEntry = entry.CloneAndCast<EquityOrderEntryModel>();
            orderEntry.OrderSide = commandId.GetTradingHotKeyParameters().OrderSide;
            OrdersExecutor.SendOrder(orderEntry);
        }

        private void ExecuteEquityHotKey(PlatformCommandId commandId, string symbol)
        {
            if (ExecuteMarketHotKey(OrdersExecutor, commandId, symbol))
            {
                var parameters = commandId.GetTradingHotKeyParameters();
                OrdersExecutor.SendOrder(OrdersExecutor.CreateOrderEntry(symbol, parameters.OrderSide, parameters.OrderType, parameters.Tif,
                                                                         DefaultOrderSize, 0, null));
            }
        }

        private void ExecuteCryptoHotKey(PlatformCommandId commandId, string symbol)
        {
            if (ExecuteMarketHotKey(CryptoOrdersExecutor, commandId, symbol))
            {
                var parameters = commandId.GetCryptoTradingHotKeyParameters();
                CryptoOrdersExecutor.SendOrder(symbol, parameters.CryptoOrderSide, parameters.CryptoOrderType, parameters.CryptoTif, DefaultOrderSize);
            }
        }

        /// <summary>
        /// Closes positions and cancels pending orders through the market's executor; true for an
        /// order hotkey with a symbol, whose order the caller sends.
        /// </summary>
        private static bool ExecuteMarketHotKey<TPending, TPosition>(OrdersExecutorBase<TPending, TPosition> ordersExecutor,
                                                                     PlatformCommandId commandId, string symbol)
            where TPending : PendingOrderRecord
        {
            switch (commandId)
            {
                case PlatformCommandId.CloseAllPositions:
                    ordersExecutor.CloseAllPositions(false);
                    break;
                case PlatformCommandId.CancelAllPendingOrders:
                    ordersExecutor.CancelAllPendingOrders();
                    break;
                case PlatformCommandId.CloseAllPositionAndCancelPendingOrders:
                    ordersExecutor.CancelAllPendingOrders();
                    ordersExecutor.CloseAllPositions(true);
                    break;
                case PlatformCommandId.CancelFirstPendingOrder:
                    ordersExecutor.CancelFirstPendingOrder();
                    break;
                case PlatformCommandId.CancelLastPendingOrder:
                    ordersExecutor.CancelLastPendingOrder();
                    break;
                case PlatformCommandId.CancelAllPendingWithSymbol:
                    ordersExecutor.CancelAllSymbolPendingOrders(symbol);
                    break;
                case PlatformCommandId.MarketBuy:
                case PlatformCommandId.MarketSell:
                case PlatformCommandId.LimitBuy:
                case PlatformCommandId.LimitSell:
                case PlatformCommandId.StopBuy:
                case PlatformCommandId.StopSell:
                case PlatformCommandId.StopLimitBuy:
                case PlatformCommandId.StopLimitSell:
                    return !string.IsNullOrEmpty(symbol);
            }

            return false;
        }

        #endregion
    }
}
