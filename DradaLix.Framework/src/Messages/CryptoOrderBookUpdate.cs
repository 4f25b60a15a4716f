/*
 * Describes a change at one price level on one side of a symbol's order book, and can be copied
 * from another update.
 */
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public class CryptoOrderBookUpdate : CryptoMarketData
    {
        public CryptoOrderBookUpdate() : base(CryptoMarketDataType.OrderBookUpdate)
        {
            // implicit initialization
            DataDestination = CryptoDataDestination.Inline;
        }

        /// <summary>
        /// Copies the fields one by one after the default constructor sets the type and
        /// destination. A field added to this class is only copied if it is listed here too. A null
        /// argument throws.
        /// </summary>
        public CryptoOrderBookUpdate(CryptoOrderBookUpdate orderBookUpdate) : this()
        {
            Symbol = orderBookUpdate.Symbol;
            Price = orderBookUpdate.Price;
            Exchange = orderBookUpdate.Exchange;
            Size = orderBookUpdate.Size;
            Side = orderBookUpdate.Side;
            DataDestination = orderBookUpdate.DataDestination;
        }

        public CryptoDataDestination DataDestination { get; set; }

        public decimal Price { get; set; }

        public CryptoDataSide Side { get; set; }

        public decimal Size { get; set; }

        public override string ToString()
        {
            return $"CryptoOrderBookUpdate: {Symbol} {Side} {Size} {Exchange} {Price}";
        }
    }
}
