/*
 * Holds an account's futures trading statistics, copied field by field from a
 * FuturesTradingStatistic message. FuturesAccountInfoRecordModel reads OpenPnl, OpenPnlPrint,
 * Close, Commissions, UsedBp and PendBp from it to derive its totals.
 */
using System;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.AccountInformation;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Futures.Models.AccountInformation
{
    public class FuturesTradingStatisticModel : TradingStatisticModel<decimal, decimal>, ICloneable
    {
        public object Clone()
        {
            // MemberwiseClone copies every field as it stands into a new instance.
            return (FuturesTradingStatisticModel) MemberwiseClone();
        }

        /// <summary>
        /// Update only copies values. The derived account totals change only when the owning record
        /// recalculates, as FuturesAccountInfoRecordModel.Update does after calling this.
        /// </summary>
        public void Update(FuturesTradingStatistic tradingStatistic)
        {
            OpenShares          = tradingStatistic.OpenShares;
            Commissions         = tradingStatistic.Commissions;
            Commissions1Day     = tradingStatistic.Commissions1Day;
            Commissions30Days   = tradingStatistic.Commissions30Days;
            SharesAtDay         = tradingStatistic.SharesAtDay;
            MonthlyClose        = tradingStatistic.MonthlyClose;
            ExecutedSharesAtDay = tradingStatistic.ExecutedSharesAtDay;
            UsedBp              = tradingStatistic.UsedBp;
            PendBp              = tradingStatistic.PendBp;
            Close               = tradingStatistic.Close;
            Close1Day           = tradingStatistic.Close1Day;
            Close30Days         = tradingStatistic.Close30Days;
            ClosePendBp         = tradingStatistic.ClosePendBp;
            Balance             = tradingStatistic.Balance;
            AvailableBalance    = tradingStatistic.AvailableBalance;
            ExecutedTicketsAtDay = tradingStatistic.ExecutedTicketsAtDay;
            AcceptedSharesCount  = tradingStatistic.AcceptedSharesCount;
            // The message's Open and OpenPrint map to OpenPnl and OpenPnlPrint, the quote-based
            // and print-based open profit.
            OpenPnl              = tradingStatistic.Open;
            OpenPnlPrint         = tradingStatistic.OpenPrint;

        }
    }
}
