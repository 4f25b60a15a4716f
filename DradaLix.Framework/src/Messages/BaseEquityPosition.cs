using DradaLix.Shared;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Base for position messages. Side is kept separate from Shares. Prices and Commission are
    /// doubles that default to 0, so an unset price cannot be told apart from a real zero.
    /// LastQuotePrice and LastPrintPrice are the values at update time.
    /// </summary>
    public abstract class BaseEquityPosition : EquityTradingData
    {
        /// <summary>
        /// Gets or sets commodity position symbol.
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// Gets or sets commodity position side.
        /// </summary>
        public EquityOrderSide Side { get; set; }

        /// <summary>
        /// Gets or sets commodity position shares.
        /// </summary>
        public int Shares { get; set; }

        /// <summary>
        /// Gets or sets commodity position price. 
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        /// Gets or sets commodity position open price.
        /// </summary>
        public double Open { get; set; }

        /// <summary>
        /// Gets or sets commodity position print open price.
        /// </summary>
        public double OpenPrint { get; set; }

        /// <summary>
        /// Gets or sets commodity position commission.
        /// </summary>
        public double Commission { get; set; }

        /// <summary>
        /// Gets or sets quote price of the position symbol when position has been updated
        /// </summary>
        public double LastQuotePrice { get; set; }

        /// <summary>
        /// Gets or sets print price of the position symbol when position has been updated
        /// </summary>
        public double LastPrintPrice { get; set; }
    }
}
