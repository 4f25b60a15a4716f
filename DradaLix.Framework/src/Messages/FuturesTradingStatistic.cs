/*
 * Holds an account's futures trading counters and money figures as plain settable properties with
 * no validation and no computed values. Ticket counts are int, while share quantities, opening and
 * closing figures, buying power, balances and commissions are decimal, so share amounts can be
 * fractional.
 */
using DradaLix.Interfaces;

namespace DradaLix.Framework.Messages
{
	public class FuturesTradingStatistic : BaseMessage
	{
		public int     PendingTickets       { get; set; }
		public int     ExecutedTicketsAtDay { get; set; }
		public decimal ExecutedSharesAtDay  { get; set; }

		public decimal Open          { get; set; }
		public decimal OpenPrint     { get; set; }
		public decimal Close         { get; set; }
		public decimal Close1Day     { get; set; }
		public decimal Close30Days   { get; set; }
		public decimal MonthlyClose  { get; set; }
		public decimal UsedBp        { get; set; }
		public decimal PendBp        { get; set; }
		public decimal SharesAtDay   { get; set; }
		public decimal OpenShares    { get; set; }
		public decimal AcceptedSharesCount { get; set; }
		public decimal ClosePendBp   { get; set; }
		public decimal Balance       { get; set; }
		public decimal AvailableBalance { get; set; }
		public decimal Commissions     { get; set; }
		public decimal Commissions1Day { get; set; }
		public decimal Commissions30Days { get; set; }
	}
}
