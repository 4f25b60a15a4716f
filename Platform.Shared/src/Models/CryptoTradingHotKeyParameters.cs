using DradaLix.Shared;

namespace Platform.Shared.Models
{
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
