/*
 * Holds the day, month and open figures of an equity account: ticket and share counts as ints, and
 * prices, buying power, balances and commissions as doubles. Unlike the packet messages here, it
 * has no DradaLixPacket or Export attribute and is not sealed, so other classes can derive from
 * it. All values start at zero.
 */
using DradaLix.Interfaces;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// The day, month and open figures of an equity account.
    /// </summary>
    public class EquityTradingStatistic : BaseMessage
    {
        #region Properties

        public int ExecutedTicketsAtDay { get; set; }

        public int ExecutedSharesAtDay { get; set; }

        public double Open { get; set; }

        public double OpenPrint { get; set; }

        public double Close { get; set; }

        public double Close1Day { get; set; }

        public double Close30Days { get; set; }

        public double MonthlyClose { get; set; }

        public double UsedBp { get; set; }

        public double PendBp { get; set; }

        public int SharesAtDay { get; set; }

        public int OpenShares { get; set; }

        public int AcceptedSharesCount { get; set; }

        public double ClosePendBp { get; set; }

        public double Balance { get; set; }

        public double AvailableBalance { get; set; }

        public double Commissions { get; set; }

        public double Commissions1Day { get; set; }

        public double Commissions30Days { get; set; }

        #endregion
    }
}
