/*
 * Abstract base for futures trade messages, holding symbol, side, order type, time in force, entry
 * and executed prices and shares, remaining shares, exchange and method. The properties are
 * independent setters; nothing here keeps them consistent with one another.
 */
using DradaLix.Interfaces;
using DradaLix.Shared;

namespace DradaLix.Framework.Messages
{
    public abstract class BaseFuturesTrade : UserFuturesExecutionData
    {
        public string Symbol { get; set; }

        public CryptoOrderSide Side { get; set; }

        public CryptoOrderType OrderType { get; set; }

        public CryptoTimeInForce TimeInForce { get; set; }

        public decimal EntryPrice { get; set; }

        public decimal ExecPrice { get; set; }

        public decimal EntryShares { get; set; }

        public decimal ExecShares { get; set; }

        public decimal RemainShares { get; set; }

        public string Exchange { get; set; }

        public string Method { get; set; }
    }
}
