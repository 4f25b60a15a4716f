/*
 * Reports that a market data request for a symbol was refused, with optional explanatory text.
 */
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Publisher check and reject CryptoMarketDataRequest message.
    /// </summary>
    [DradaLixPacket, Export]
    public class CryptoMarketDataRequestReject : BaseMessage
    {
        public CryptoMarketDataRequestReject()
        {
        }

        /// <summary>
        /// Text defaults to an empty string. The parameterless constructor leaves both properties
        /// null.
        /// </summary>
        public CryptoMarketDataRequestReject(string symbol, string text = "")
        {
            Symbol = symbol;
            Text = text;
        }

        public string Text { get; set; }

        public string Symbol { get; set; }
    }
}
