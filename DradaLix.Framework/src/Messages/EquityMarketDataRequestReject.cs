/*
 * Rejection sent back for a market data request. It carries the symbol, a reject reason and
 * optional explanatory text.
 */
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export, DradaLixPacket]
    public class EquityMarketDataRequestReject : BaseMessage
    {
        
        public EquityMarketDataRejectReason Reason { get; set; }
        public string Text { get; set; }
        public string Symbol { get; set; }
        
        /// <summary>
        /// The parameterless constructor leaves Symbol and Text null and Reason at its default enum
        /// value.
        /// </summary>
        public EquityMarketDataRequestReject()
        {
        }

        /// <summary>
        /// Text defaults to an empty string when the caller gives no explanation.
        /// </summary>
        public EquityMarketDataRequestReject(string symbol, EquityMarketDataRejectReason reason, string text = "")
        {
            Symbol = symbol;
            Reason = reason;
            Text = text;
        }
    }
}
