/*
 * Carries a quoted price and size for a symbol at a time, with the reason the quote changed.
 */
using System;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public class CryptoQuote : CryptoMarketData
    {
        #region Constructors

        public CryptoQuote() : base(CryptoMarketDataType.Quote)
        {
        }

        #endregion
        #region Public Properties

        public decimal Size { get; set; }
        public decimal Price { get; set; }
        public CryptoQuoteUpdateReason UpdateReason { get; set; }
        public DateTime Time { get; set; }

        #endregion

        /// <summary>
        /// Prints comma-separated fields in this order: symbol, reason, time, price, size. For
        /// example: Quote:Symbol,Reason,Time,101.5,2.
        /// </summary>
        public override string ToString()
        {
            return $"Quote:{Symbol},{UpdateReason},{Time},{Price},{Size}";
        }
    }
}
