/*
 * Holds an account's aggregated trading statistics as reactive properties, so views bound to them
 * are notified when values change. Money-like amounts use TPrice and share counts use TShares, so
 * one model can carry different numeric representations.
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Models.AccountInformation
{
    /// <summary>
    /// Модель ClientAgg данных по агрегированной статистики по торгам
    /// </summary>
    public class TradingStatisticModel<TPrice, TShares> : ReactiveObject
        where TPrice : struct
        where TShares : struct
    {
        #region Fields

        /// <summary>
        /// Fody rewrites each [Reactive] auto-property so its setter raises property-changed
        /// notifications through ReactiveObject; the struct constraints mean none of these values
        /// can be null.
        /// </summary>
        [Reactive]
        public TPrice OpenPnl { get; set; }

        [Reactive]
        public TPrice UsedBp { get; set; }

        [Reactive]
        public TPrice PendBp { get; set; }

        [Reactive]
        public TPrice Close { get; set; }

        [Reactive]
        public TPrice Close1Day { get; set; }

        [Reactive]
        public TPrice Close30Days { get; set; }

        [Reactive]
        public TPrice Commissions { get; set; }

        [Reactive]
        public TPrice Commissions1Day { get; set; }

        [Reactive]
        public TPrice Commissions30Days { get; set; }

        [Reactive]
        public TPrice Balance { get; set; }

        [Reactive]
        public TPrice AvailableBalance { get; set; }

        /// <summary>
        /// Share quantities use TShares, not TPrice, so they can have a different numeric type.
        /// </summary>
        [Reactive]
        public TShares AcceptedSharesCount { get; set; }

        [Reactive]
        public TPrice ClosePendBp { get; set; }

        [Reactive]
        public TShares ExecutedSharesAtDay { get; set; }

        /// <summary>
        /// The ticket count is always int, whatever the type arguments are.
        /// </summary>
        [Reactive]
        public int ExecutedTicketsAtDay { get; set; }

        [Reactive]
        public TPrice MonthlyClose { get; set; }

        [Reactive]
        public TPrice OpenPnlPrint { get; set; }

        [Reactive]
        public TShares OpenShares { get; set; }

        [Reactive]
        public TShares SharesAtDay { get; set; }

        #endregion
    }
}
