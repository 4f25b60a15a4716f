/*
 * Quote market data for a symbol, holding the exchange, update reason, price and share count. The
 * base constructor fixes its market data type to Quote.
 */
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export, DradaLixPacket]
    public class EquityQuote : EquityMarketData
    {
        public string Exchange { get; set; }
        public DradaLix.Shared.EquityQuoteUpdateReason UpdateReason { get; set; }
        public double Price { get; set; }
        public int Shares { get; set; }

        public EquityQuote() : base(DradaLix.Shared.EquityMarketDataType.Quote)
        {
        }
    
        /// <summary>
        /// Builds a one-line summary that leaves out Exchange. For example, symbol ABC, price 10.5
        /// and 100 shares give "EquityQuote:ABC,&lt;reason&gt;,&lt;time&gt;,10.5,100".
        /// </summary>
        public override string ToString()
        {
            return $"EquityQuote:{Symbol},{UpdateReason},{Time},{Price},{Shares}";
        }
    }
}
