using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Models.ExecutionData
{
    /// <summary>
    /// What an order entry form holds before the order is sent, with the price, size and order
    /// vocabulary of one market.
    /// </summary>
    public abstract class OrderEntryModel<TPrice, TShares, TTif, TType, TSide> : ReactiveObject
        where TPrice : struct
        where TShares : struct
    {
        #region Properties

        [Reactive] public string AccountName { get; set; }

        [Reactive] public string Symbol { get; set; }

        [Reactive] public TPrice Price { get; set; }

        [Reactive] public TPrice StopPrice { get; set; }

        [Reactive] public TShares Shares { get; set; }

        [Reactive] public TTif Tif { get; set; }

        [Reactive] public TType OrderType { get; set; }

        [Reactive] public TSide OrderSide { get; set; }

        [Reactive] public bool IsHidden { get; set; }

        #endregion
    }
}
