/*
 * Translates a hot-key command id into the order parameters a trading hot key starts from, with
 * one method for equity orders and one for crypto orders. Both build a fresh parameter object set
 * to good-till-cancelled time in force, then set the side and the order type from the command.
 * Each call returns a new object, so callers may change it without affecting other calls. The two
 * methods share the same command ids but fill different parameter types with different enums.
 */
using DradaLix.Shared;
using Platform.Shared.Models;
using Platform.Wpf.Shared.HotKeys.Commands;

namespace Platform.Wpf.Shared.HotKeys.Extensions
{
    public static class PlatformCommandIdExtension
    {
        /// <summary>
        /// Market, limit, stop and stop-limit buy and sell commands set both side and type; e.g.
        /// StopLimitSell gives Sell with StopLimit.
        /// </summary>
        public static TradingHotKeyParameters GetTradingHotKeyParameters(this PlatformCommandId commandId)
        {
            // Good-till-cancelled is set before the switch, so every command, matched or not,
            // carries it.
            var orderParameters = new TradingHotKeyParameters
            {
                Tif = EquityTimeInForce.Gtc,
            };
            switch (commandId)
            {
                case PlatformCommandId.MarketBuy:
                    orderParameters.OrderSide = EquityOrderSide.Buy;
                    orderParameters.OrderType = EquityOrderType.Market;
                    break;
                case PlatformCommandId.MarketSell:
                    orderParameters.OrderSide = EquityOrderSide.Sell;
                    orderParameters.OrderType = EquityOrderType.Market;
                    break;
                case PlatformCommandId.LimitBuy:
                    orderParameters.OrderSide = EquityOrderSide.Buy;
                    orderParameters.OrderType = EquityOrderType.Limit;
                    break;
                case PlatformCommandId.LimitSell:
                    orderParameters.OrderSide = EquityOrderSide.Sell;
                    orderParameters.OrderType = EquityOrderType.Limit;
                    break;
                case PlatformCommandId.StopBuy:
                    orderParameters.OrderSide = EquityOrderSide.Buy;
                    orderParameters.OrderType = EquityOrderType.Stop;
                    break;
                case PlatformCommandId.StopSell:
                    orderParameters.OrderSide = EquityOrderSide.Sell;
                    orderParameters.OrderType = EquityOrderType.Stop;
                    break;
                case PlatformCommandId.StopLimitBuy:
                    orderParameters.OrderSide = EquityOrderSide.Buy;
                    orderParameters.OrderType = EquityOrderType.StopLimit;
                    break;
                case PlatformCommandId.StopLimitSell:
                    orderParameters.OrderSide = EquityOrderSide.Sell;
                    orderParameters.OrderType = EquityOrderType.StopLimit;
                    break;
                // Fast order entry commands set only the side, and the order type keeps whatever
                // default TradingHotKeyParameters gives it.
                case PlatformCommandId.FastOrderEntrySell:
                    orderParameters.OrderSide = EquityOrderSide.Sell;
                    break;
                case PlatformCommandId.FastOrderEntryBuy:
                    orderParameters.OrderSide = EquityOrderSide.Buy;
                    break;
            }

            // Any other command id comes back with only the time in force set, and side and type
            // keep their default values.
            return orderParameters;
        }

        /// <summary>
        /// Mirrors the equity mapping with crypto enums but has no fast order entry cases, so those
        /// ids come back with only the crypto time in force set.
        /// </summary>
        public static CryptoTradingHotKeyParameters GetCryptoTradingHotKeyParameters(this PlatformCommandId commandId)
        {
            var orderParameters = new CryptoTradingHotKeyParameters
            {
                CryptoTif = CryptoTimeInForce.Gtc,
            };
            // The same eight market, limit, stop and stop-limit commands are matched here; e.g.
            // LimitBuy gives Buy with Limit.
            switch (commandId)
            {
                case PlatformCommandId.MarketBuy:
                    orderParameters.CryptoOrderSide = CryptoOrderSide.Buy;
                    orderParameters.CryptoOrderType = CryptoOrderType.Market;
                    break;
                case PlatformCommandId.MarketSell:
                    orderParameters.CryptoOrderSide = CryptoOrderSide.Sell;
                    orderParameters.CryptoOrderType = CryptoOrderType.Market;
                    break;
                case PlatformCommandId.LimitBuy:
                    orderParameters.CryptoOrderSide = CryptoOrderSide.Buy;
                    orderParameters.CryptoOrderType = CryptoOrderType.Limit;
                    break;
                case PlatformCommandId.LimitSell:
                    orderParameters.CryptoOrderSide = CryptoOrderSide.Sell;
                    orderParameters.CryptoOrderType = CryptoOrderType.Limit;
                    break;
                case PlatformCommandId.StopBuy:
                    orderParameters.CryptoOrderSide = CryptoOrderSide.Buy;
                    orderParameters.CryptoOrderType = CryptoOrderType.Stop;
                    break;
                case PlatformCommandId.StopSell:
                    orderParameters.CryptoOrderSide = CryptoOrderSide.Sell;
                    orderParameters.CryptoOrderType = CryptoOrderType.Stop;
                    break;
                case PlatformCommandId.StopLimitBuy:
                    orderParameters.CryptoOrderSide = CryptoOrderSide.Buy;
                    orderParameters.CryptoOrderType = CryptoOrderType.StopLimit;
                    break;
                case PlatformCommandId.StopLimitSell:
                    orderParameters.CryptoOrderSide = CryptoOrderSide.Sell;
                    orderParameters.CryptoOrderType = CryptoOrderType.StopLimit;
                    break;
            }

            // An unmatched command id returns the object with its crypto side and type at their
            // defaults.
            return orderParameters;
        }
    }
}
