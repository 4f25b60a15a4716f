/*
 * Holds the crypto trading statistics for one account. Update overwrites each field listed from a
 * CryptoTradingStatistic message, and Clone makes a member-wise copy. The account record reads
 * these values, notably UsedBp, PendBp, Close, Commissions and the two open P&L figures, when it
 * recalculates its derived totals.
 */
using System;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.AccountInformation;

namespace DradaLix.Platform.Crypto.Models.AccountInformation
{
    public class CryptoTradingStatisticModel : TradingStatisticModel<decimal, decimal>, ICloneable
    {
        //------------------------------------------------------------------------------
        public object Clone()
        {
            // A member-wise copy: value fields are copied, and any reference members would be
            // shared with the original.
            return (CryptoTradingStatisticModel)MemberwiseClone();
        }
        #region public void Update(CryptoTradingStatistic tradingStatistic)
        //------------------------------------------------------------------------------
        public void Update(CryptoTradingStatistic tradingStatistic)
        {
            OpenShares = tradingStatistic.OpenShares;
            Commissions = tradingStatistic.Commissions;
            Commissions1Day = tradingStatistic.Commissions1Day;
            Commissions30Days = tradingStatistic.Commissions30Days;
            SharesAtDay = tradingStatistic.SharesAtDay;
            MonthlyClose = tradingStatistic.MonthlyClose;
            ExecutedSharesAtDay = tradingStatistic.ExecutedSharesAtDay;
            // The account record derives UsedBP as UsedBp minus PendBp, and its available buying
            // power and balance from UsedBp alone.
            UsedBp = tradingStatistic.UsedBp;
            PendBp = tradingStatistic.PendBp;
            Close = tradingStatistic.Close;
            Close1Day = tradingStatistic.Close1Day;
            Close30Days = tradingStatistic.Close30Days;
            ClosePendBp = tradingStatistic.ClosePendBp;
            Balance = tradingStatistic.Balance;
            AvailableBalance = tradingStatistic.AvailableBalance;
            ExecutedTicketsAtDay = tradingStatistic.ExecutedTicketsAtDay;
            AcceptedSharesCount = tradingStatistic.AcceptedSharesCount;
            // The message's Open and OpenPrint land in OpenPnl and OpenPnlPrint. A full statistics
            // message therefore resets both the quote-based and the print-based open P&L, while an
            // open update changes only one of them.
            OpenPnl = tradingStatistic.Open;
            OpenPnlPrint = tradingStatistic.OpenPrint;
        }
        #endregion
    }
}
