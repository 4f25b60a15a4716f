using System;
using DradaLix.Platform.Enums;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Models.ExecutionData
{
    /// <summary>
    /// Order blotter row of any market: the fields whose type is the same in every market, so a
    /// grid of several markets can hold the rows side by side.
    /// </summary>
    public abstract class OrderRecordModel : ReactiveObject
    {
        #region Constructors

        protected OrderRecordModel()
        {
        }

        /// <summary>
        /// A row first seen through a message that names its ticket.
        /// </summary>
        protected OrderRecordModel(long ticketNo, DateTime time)
        {
            TicketNo = ticketNo;
            GenerateTime = time;
            LastUpdateTime = time;
        }

        /// <summary>
        /// A row first seen through a message that names its client order id.
        /// </summary>
        protected OrderRecordModel(string orderId, DateTime time)
        {
            ClientOrderId = orderId;
            GenerateTime = time;
            LastUpdateTime = time;
        }

        #endregion

        #region Properties

        [Reactive] public string AccountName { get; protected set; }

        [Reactive] public string ClientOrderId { get; protected set; }

        [Reactive] public long TicketNo { get; protected set; }

        [Reactive] public string Symbol { get; protected set; }

        [Reactive] public OrderStatus Status { get; protected set; }

        /// <summary>
        /// Display text of the order's state, e.g. "Can be Canceled".
        /// </summary>
        [Reactive] public string CancelStatus { get; protected set; }

        [Reactive] public bool IsHidden { get; protected set; }

        [Reactive] public DateTime GenerateTime { get; protected set; }

        [Reactive] public DateTime LastUpdateTime { get; protected set; }

        #endregion
    }

    /// <summary>
    /// Order blotter row with the price, size and order vocabulary of one market.
    /// </summary>
    public abstract class OrderRecordModel<TPrice, TShares, TSide, TType, TTif> : OrderRecordModel
        where TPrice : struct
        where TShares : struct
    {
        #region Constructors

        protected OrderRecordModel()
        {
        }

        protected OrderRecordModel(long ticketNo, DateTime time)
            : base(ticketNo, time)
        {
        }

        protected OrderRecordModel(string orderId, DateTime time)
            : base(orderId, time)
        {
        }

        #endregion

        #region Properties

        [Reactive] public TPrice EntryPrice { get; protected set; }

        [Reactive] public TPrice StopPrice { get; protected set; }

        [Reactive] public TShares EntryShares { get; protected set; }

        [Reactive] public TShares RemainShares { get; protected set; }

        [Reactive] public TShares FilledShares { get; protected set; }

        [Reactive] public TSide Side { get; protected set; }

        [Reactive] public TType Type { get; protected set; }

        [Reactive] public TTif TimeInForce { get; protected set; }

        #endregion
    }
}
