using System;

namespace DradaLix.Platform.Models
{
    /// <summary>
    /// A symbol on an exchange; an empty exchange means the symbol on every exchange. Two instances
    /// with the same symbol and exchange are equal, so a new instance finds the stock kept under an
    /// earlier one.
    /// </summary>
    public sealed class StockInfo : IEquatable<StockInfo>
    {
        #region Constructors

        public StockInfo(string symbol, string exchange)
        {
            Symbol = symbol;
            Exchange = exchange ?? string.Empty;
        }

        #endregion

        #region Properties

        /// <summary>
        /// No symbol: the stock of a widget before one is chosen.
        /// </summary>
        public static StockInfo Empty { get; } = new StockInfo(string.Empty, string.Empty);

        public string Symbol { get; }

        public string Exchange { get; }

        #endregion

        #region Methods

        public bool Equals(StockInfo other)
        {
            return other != null && string.Equals(Symbol, other.Symbol) && string.Equals(Exchange, other.Exchange);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as StockInfo);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Symbol, Exchange);
        }

        /// <summary>
        /// The symbol, followed by ":" and the exchange when there is one, e.g. "BTCUSD:BINANCE".
        /// </summary>
        public override string ToString()
        {
            return string.IsNullOrEmpty(Exchange) ? Symbol : $"{Symbol}:{Exchange}";
        }

        #endregion
    }
}
