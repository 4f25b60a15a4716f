using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Models.ExecutionData
{
    /// <summary>
    /// Risk row of any market: the account and symbol that identify it.
    /// </summary>
    public abstract class RiskPerSymbolRecordModel : ReactiveObject
    {
        #region Properties

        [Reactive] public string AccountName { get; protected set; }

        [Reactive] public string Symbol { get; protected set; }

        #endregion
    }

    /// <summary>
    /// Risk row of one account and symbol with the price and size types of one market.
    /// </summary>
    public abstract class RiskPerSymbolRecordModel<TPrice, TShares, TSide> : RiskPerSymbolRecordModel
        where TPrice : struct
        where TShares : struct
    {
        #region Properties

        [Reactive] public TShares Shares { get; protected set; }

        [Reactive] public TSide Side { get; protected set; }

        [Reactive] public TPrice Open { get; protected set; }

        [Reactive] public TPrice OpenPrint { get; protected set; }

        [Reactive] public TPrice Close { get; protected set; }

        [Reactive] public TPrice Commission { get; protected set; }

        [Reactive] public TPrice TotalPl { get; protected set; }

        [Reactive] public TPrice TotalPlPrint { get; protected set; }

        #endregion
    }
}
