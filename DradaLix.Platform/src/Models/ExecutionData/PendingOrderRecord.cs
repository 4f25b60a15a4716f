using System;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Models.ExecutionData
{
    /// <summary>
    /// Resting order row of any market: the fields whose type is the same in every market.
    /// </summary>
    public abstract class PendingOrderRecord : ReactiveObject
    {
        #region Properties

        [Reactive] public string AccountName { get; protected set; }

        [Reactive] public string Symbol { get; protected set; }

        [Reactive] public long TicketNo { get; protected set; }

        [Reactive] public string ClientOrderId { get; protected set; }

        [Reactive] public string Method { get; protected set; }

        [Reactive] public bool IsHidden { get; protected set; }

        [Reactive] public DateTime GenerateTime { get; protected set; }

        [Reactive] public DateTime LastUpdateTime { get; protected set; }

        #endregion
    }

    /// <summary>
    /// Resting order row with the price, size and order vocabulary of one market.
    /// </summary>
    public abstract class PendingOrderRecord<TPrice, TShares, TSide, TType, TTif> : PendingOrderRecord
        where TPrice : struct
        where TShares : struct
    {
        #region Properties

        [Reactive] public TSide Side { get; protected set; }

        [Reactive] public TShares EntryShares { get; protected set; }

        [Reactive] public TShares RemainShares { get; protected set; }

        [Reactive] public TShares FilledShares { get; protected set; }

        [Reactive] public TPrice EntryPrice { get; protected set; }

        [Reactive] public TPrice StopPrice { get; protected set; }

        [Reactive] public TType Type { get; protected set; }

        [Reactive] public TTif TimeInForce { get; protected set; }

        #endregion
    }
}
