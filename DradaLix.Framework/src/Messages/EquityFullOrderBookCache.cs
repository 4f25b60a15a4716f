using System.Collections.Generic;
using System.Composition;
using System.Linq;
using DradaLix.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Snapshot of the whole equity book of a symbol, best level first on each side.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class EquityFullOrderBookCache : BaseMessage
    {
        #region Constructors

        public EquityFullOrderBookCache()
        {
        }

        /// <summary>
        /// The lists are kept, not copied.
        /// </summary>
        public EquityFullOrderBookCache(string symbol)
        {
            Symbol = symbol;
        }

        public EquityFullOrderBookCache(string symbol, List<EquityLevelData> bidBox, List<EquityLevelData> askBox)
        {
            Symbol = symbol;
            BidBox = bidBox;
            AskBox = askBox;
        }

        #endregion

        #region Properties

        public string Symbol { get; set; }

        public List<EquityLevelData> BidBox { get; set; } = new List<EquityLevelData>();

        public List<EquityLevelData> AskBox { get; set; } = new List<EquityLevelData>();

        #endregion

        #region Methods

        /// <summary>
        /// The best level of a side, or null when that side is empty; the side's list is locked
        /// while it is read.
        /// </summary>
        public EquityLevelData FirstOrDefaultSynchronized(EquityLevelDataSide side)
        {
            var box = side == EquityLevelDataSide.Bid ? BidBox : AskBox;
            lock (box)
            {
                return box.FirstOrDefault();
            }
        }

        #endregion
    }
}
