using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Models.ExecutionData
{
    /// <summary>
    /// Position row of any market: the account and symbol that identify it.
    /// </summary>
    public abstract class PositionRecordModel : ReactiveObject
    {
        #region Properties

        [Reactive] public string AccountName { get; protected set; }

        [Reactive] public string Symbol { get; protected set; }

        #endregion
    }

    /// <summary>
    /// Position row with the price and size types of one market.
    /// </summary>
    public abstract class PositionRecordModel<TPrice, TShares, TSide> : PositionRecordModel
        where TPrice : struct
        where TShares : struct
    {
        #region Properties

        [Reactive] public TPrice Price { get; protected set; }

        [Reactive] public TShares Shares { get; protected set; }

        [Reactive] public TSide Side { get; protected set; }

        /// <summary>
        /// Buying power held by the position.
        /// </summary>
        [Reactive] public TPrice Bp { get; protected set; }

        /// <summary>
        /// P&amp;L of the closed part.
        /// </summary>
        [Reactive] public TPrice Close { get; protected set; }

        [Reactive] public TPrice Commission { get; protected set; }

        /// <summary>
        /// P&amp;L of the open part, valued at the top of book.
        /// </summary>
        [Reactive] public TPrice Open { get; protected set; }

        /// <summary>
        /// Open P&amp;L per share.
        /// </summary>
        [Reactive] public TPrice Pls { get; protected set; }

        [Reactive] public TPrice TotalPl { get; protected set; }

        [Reactive] public TPrice TopOfBook { get; protected set; }

        /// <summary>
        /// P&amp;L of the open part, valued at the last print.
        /// </summary>
        [Reactive] public TPrice OpenPrint { get; protected set; }

        [Reactive] public TPrice PlsPrint { get; protected set; }

        [Reactive] public TPrice TotalPlPrint { get; protected set; }

        [Reactive] public TPrice Last { get; protected set; }

        #endregion
    }
}
