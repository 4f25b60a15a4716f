/*
 * Identifiers for hotkey-driven commands. Each command has a number, and several commands also
 * have alias names. Enum.Parse accepts any of a command's names and returns the same value.
 * Enum.GetNames lists every name, so code that walks the names meets an aliased command more than
 * once.
 */
namespace Platform.Wpf.Shared.HotKeys.Commands
{
    public enum PlatformCommandId
    {
        /// <summary>
        /// Values are implicit and follow declaration order from 0: the twenty tier members take 0
        /// to 19. Inserting or reordering a member renumbers every later one, which changes any
        /// value that was stored as a number.
        /// </summary>
        OrderEntryIncreasePriceTier1,
        OrderEntryIncreasePriceTier2,
        OrderEntryIncreasePriceTier3,
        OrderEntryIncreasePriceTier4,
        OrderEntryIncreasePriceTier5,
        OrderEntryDecreasePriceTier1,
        OrderEntryDecreasePriceTier2,
        OrderEntryDecreasePriceTier3,
        OrderEntryDecreasePriceTier4,
        OrderEntryDecreasePriceTier5,
        OrderEntryIncreaseShareTier1,
        OrderEntryIncreaseShareTier2,
        OrderEntryIncreaseShareTier3,
        OrderEntryIncreaseShareTier4,
        OrderEntryIncreaseShareTier5,
        OrderEntryDecreaseSharesTier1,
        OrderEntryDecreaseSharesTier2,
        OrderEntryDecreaseSharesTier3,
        OrderEntryDecreaseSharesTier4,
        OrderEntryDecreaseSharesTier5,
        /// <summary>
        /// Level2SetBuyMarket is 20; Level2IterateRoutes, declared between the two stop-limit
        /// members, is 27.
        /// </summary>
        Level2SetBuyMarket,
        Level2SetSellMarket,
        Level2SetBuyLimit,
        Level2SetSellLimit,
        Level2SetBuyStop,
        Level2SetSellStop,
        Level2SetBuyStopLimit,
        Level2IterateRoutes,
        Level2SetSellStopLimit,
        /// <summary>
        /// CloseAllPositions is 29, and MarketBuy further down is 35.
        /// </summary>
        CloseAllPositions,
        CancelAllPendingOrders,
        CloseAllPositionAndCancelPendingOrders,
        CancelAllPendingWithSymbol,
        CancelFirstPendingOrder,
        CancelLastPendingOrder,
        MarketBuy,
        MarketSell,
        LimitBuy,
        LimitSell,
        StopBuy,
        StopSell,
        StopLimitBuy,
        StopLimitSell,
        FastOrderEntryBuy,
        FastOrderEntrySell,
        FastOrderSetMarket,
        FastOrderSetLimit,
        FastOrderSetStop,
        FastOrderSetStopLimit,
        FastOrderIterateRoutes,
        /// <summary>
        /// NextLayoutItem is 50, NumPad0 to NumPad9 take 51 to 60, and ZoomWindow is 61, the
        /// highest value.
        /// </summary>
        NextLayoutItem,
        NumPad0,
        NumPad1,
        NumPad2,
        NumPad3,
        NumPad4,
        NumPad5,
        NumPad6,
        NumPad7,
        NumPad8,
        NumPad9,
        ZoomWindow,

        /// <summary>
        /// Other names the views give to the commands above. Each is the same value as the command
        /// it names, so it adds no command and renumbers nothing.
        /// </summary>
        CloseAllPositionsAndCancelAllPendingOrders = CloseAllPositionAndCancelPendingOrders,
        /// <summary>
        /// CloseAllPositions, ClosePositions and Close_all_positions are three names for 29.
        /// Enum.ToString on 29 may return any one of them.
        /// </summary>
        ClosePositions = CloseAllPositions,
        CancelPendingOrders = CancelAllPendingOrders,
        /// <summary>
        /// Parsing "Quick_market_buy" gives MarketBuy, value 35.
        /// </summary>
        Quick_market_buy = MarketBuy,
        Quick_market_sell = MarketSell,
        Quick_limit_buy = LimitBuy,
        Quick_limit_sell = LimitSell,
        Quick_stop_buy = StopBuy,
        Quick_stop_sell = StopSell,
        Quick_stop_limit_buy = StopLimitBuy,
        Quick_stop_limit_sell = StopLimitSell,
        Close_all_positions = CloseAllPositions,
        Cancel_all_pending_orders = CancelAllPendingOrders,
        Close_all_positions_and_cancel_pending_orders = CloseAllPositionAndCancelPendingOrders,
        Cancel_first_pending_order = CancelFirstPendingOrder,
        Cancel_last_pending_order = CancelLastPendingOrder
    }
}
