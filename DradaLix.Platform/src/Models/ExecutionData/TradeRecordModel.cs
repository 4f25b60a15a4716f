using System;

namespace DradaLix.Platform.Models.ExecutionData
{
    /// <summary>
    /// Trade row of any market: the fields whose type is the same in every market. A trade does not
    /// change once made, so its rows raise no change notification.
    /// </summary>
    public abstract class TradeRecordModel
    {
        #region Properties

        public string Account { get; protected set; }

        public string Method { get; protected set; }

        public string User { get; protected set; }

        public string Symbol { get; protected set; }

        public long MatchNo { get; protected set; }

        public long TicketNo { get; protected set; }

        public DateTime Time { get; protected set; }

        public DateTime ServerTime { get; protected set; }

        #endregion
    }

    /// <summary>
    /// Trade row with the price, size and order vocabulary of one market.
    /// </summary>
    public abstract class TradeRecordModel<TPrice, TShares, TSide, TType> : TradeRecordModel
        where TPrice : struct
        where TShares : struct
    {
        #region Properties

        public TPrice Commission { get; protected set; }

        public TPrice EntryPrice { get; protected set; }

        public TPrice ExecPrice { get; protected set; }

        public TPrice PNL { get; protected set; }

        public TPrice NetPNL { get; protected set; }

        public TShares RemainShares { get; protected set; }

        public TShares EntryShares { get; protected set; }

        public TShares ExecShares { get; protected set; }

        public TType OrderType { get; protected set; }

        public TSide Side { get; protected set; }

        #endregion
    }
}
