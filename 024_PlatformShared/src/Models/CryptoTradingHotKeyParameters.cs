namespace Platform.Shared.Models
{
    using DradaLix.Shared;

    /// <summary>
    /// The crypto order a trading hotkey sends: side, type and time in force.
    /// </summary>
    public class CryptoTradingHotKeyParameters
    {
        public CryptoOrderSide CryptoOrderSide { get; set; }

        public CryptoOrderType CryptoOrderType { get; set; }

        public CryptoTimeInForce CryptoTif { get; set; }
    }
}
