/*
 * Holds an account's trading statistics as a copy refreshed from an EquityTradingStatistic
 * message. Update overwrites each mapped field in place, and Clone makes a shallow copy.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.AccountInformation;
using System;

namespace DradaLix.Platform.Equity.Models.AccountInformation
{
    public class EquityTradingStatisticModel : TradingStatisticModel<double, int>, ICloneable
    {
        public object Clone()
        {
            // MemberwiseClone copies only field values, so reference-type members remain shared
            // with the original.
            return (EquityTradingStatisticModel) MemberwiseClone();
        }

        public void Update(EquityTradingStatistic tradingStatisticModel)
        {
            OpenShares = tradingStatisticModel.OpenShares;
            Commissions = tradingStatisticModel.Commissions;
            Commissions1Day = tradingStatisticModel.Commissions1Day;
            Commissions30Days = tradingStatisticModel.Commissions30Days;
            SharesAtDay = tradingStatisticModel.SharesAtDay;
            MonthlyClose = tradingStatisticModel.MonthlyClose;
            ExecutedSharesAtDay = tradingStatisticModel.ExecutedSharesAtDay;
            UsedBp = tradingStatisticModel.UsedBp;
            PendBp = tradingStatisticModel.PendBp;
            Close = tradingStatisticModel.Close;
            Close1Day = tradingStatisticModel.Close1Day;
            Close30Days = tradingStatisticModel.Close30Days;
            ClosePendBp = tradingStatisticModel.ClosePendBp;
            Balance = tradingStatisticModel.Balance;
            AvailableBalance = tradingStatisticModel.AvailableBalance;
            ExecutedTicketsAtDay = tradingStatisticModel.ExecutedTicketsAtDay;
            AcceptedSharesCount = tradingStatisticModel.AcceptedSharesCount;
            // The message's Open and OpenPrint become OpenPnl and OpenPnlPrint. The account record
            // adds Close and subtracts Commissions from them to get TotalPnl and TotalPnlPrint.
            OpenPnl = tradingStatisticModel.Open;
            OpenPnlPrint = tradingStatisticModel.OpenPrint;
        }
    }
}
