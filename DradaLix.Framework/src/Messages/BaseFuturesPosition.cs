/*
 * Abstract futures position snapshot holding symbol, exchange, side, share count, price, open
 * figures, commission and the last quote and print prices. It derives from FuturesTradingData
 * rather than the execution-data bases and contains no logic.
 */
using DradaLix.Interfaces;
using DradaLix.Shared;

namespace DradaLix.Framework.Messages
{
    public abstract class BaseFuturesPosition : FuturesTradingData
    {
        public string Symbol { get; set; }
        public string Exchange { get; set; }
        public CryptoOrderSide Side { get; set; }
        public decimal Shares { get; set; }
        public decimal Price { get; set; }

        public decimal Open { get; set; }
        public decimal OpenPrint { get; set; }
        public decimal Commission { get; set; }
        public decimal LastQuotePrice { get; set; }
        public decimal LastPrintPrice { get; set; }
    }
}
