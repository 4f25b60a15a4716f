namespace Platform.Shared.Enums
{
    /// <summary>
    /// The market or trading context a widget, a symbol or a hotkey belongs to. The views use it
    /// to pick their layout panel (Equity, Crypto, Futures, Utility) and to tell the hotkey
    /// service which orders a hotkey acts on.
    /// </summary>
    public enum TradingType
    {
        None,
        Equity,
        Crypto,
        Futures,
        Utility,

        /// <summary>
        /// The symbol pop-up's name for <see cref="Equity"/>; the same value, so a symbol typed
        /// over an equity panel subscribes the equity way.
        /// </summary>
        Market = Equity,

        /// <summary>
        /// The symbol pop-up's name for <see cref="Crypto"/>; the same value.
        /// </summary>
        Cryptocurrencies = Crypto,

        Trading,
        Instant,
        Unspecified,
        Mt5,
        Real,
        Demo,
        BackTesting,
        SUPPORTED_BY_PLATFORM
    }
}
