/*
 * Market data message for one trade print, holding price, share count and exchange, and tagged
 * with the Print data type by its constructor.
 */
using DradaLix.Shared;
using DradaLix.Shared.Attributes;
using System.Composition;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class EquityPrint : EquityMarketData
    {
        public double Price { get; set; }

        public int Shares { get; set; }

        public string Exchange { get; set; }

        public EquityPrint()
            : base(EquityMarketDataType.Print)
        {
        }

        /// <summary>
        /// Fields appear in the order Symbol, Time, Price, Shares, Exchange, and commas inside
        /// values are not escaped.
        /// </summary>
        public override string ToString()
        {
            return $"EquityPrint:{Symbol},{Time},{Price},{Shares},{Exchange}";
        }
    }
}
