/*
 * Represents one reported trade in a symbol's market data: price, size, side and time.
 */
using System;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public class CryptoPrint : CryptoMarketData
    {
        #region Constructors

        public CryptoPrint() : base(CryptoMarketDataType.Print)
        {
        }

        #endregion

        #region Public Properties

        public decimal Price { get; set; }

        public decimal Size { get; set; }

        public CryptoDataSide Side { get; set; }

        public DateTime Time { get; set; }

        #endregion

        /// <summary>
        /// Exchange and Symbol come from the base market data type.
        /// </summary>
        public override string ToString()
        {
            return $"Time: {Time} Price: {Price} Size: {Size} Side: {Side} Exchange: {Exchange} Symbol: {Symbol}";
        }
    }
}
