/*
 * Reports that a replace request is on its way, carrying the requested new size and new price,
 * limit and stop values. It also carries the order's symbol, routing, type, time in force and
 * side. In the ReplaceSent snapshot only its ClientOrderId, OriginalClientOrderId, ReplaceTicketNo
 * and TransactionNo are used, and the order parameters there come from the EquitySending passed
 * alongside.
 */
using DradaLix.Framework.Messages;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;
using System.Composition;

namespace DradaLix.Framework.Messages.ExecutionData
{
	[Export, DradaLixPacket]
	public sealed class EquityReplacement : EquityExecutionReplaceMessage
	{
		public string ClientOrderId { get; set; }
		public string OriginalClientOrderId { get; set; }
		public int NewSize { get; set; }
		public decimal NewPrice { get; set; }
		public decimal NewLmtPrice { get; set; }
		public decimal NewStpPrice { get; set; }

		public string Symbol { get; set; }
		public string Route { get; set; }
		public string Method { get; set; }

		public EquityOrderType OrderType { get; set; }
		public EquityTimeInForce TimeInForce { get; set; }
		public EquityOrderSide Side { get; set; }

		/// <summary>
		/// Builds one diagnostic line. Decimal prices and times print with the current culture's
		/// formatting, and null strings print as empty.
		/// </summary>
		public override string ToString()
		{
			return
				"EquityReplacement:: ClientOrderId: " + this.ClientOrderId + ",OriginalClientOrderId: " + this.OriginalClientOrderId + ", " +
				$"{nameof(ReplaceTicketNo)}: {ReplaceTicketNo}," +
				$"{nameof(TicketNo)}: {TicketNo}, " +
				$"{nameof(NewPrice)}:{NewPrice}, " +
				$"{nameof(NewLmtPrice)}:{NewLmtPrice}, " +
				$"{nameof(NewStpPrice)}:{NewStpPrice}, " +
				$"{nameof(NewSize)}: {NewSize}, " +
				"Symbol: " + this.Symbol + ", " +
				$"{nameof(OrderType)}: {OrderType}, " +
				$"{nameof(TimeInForce)}: {TimeInForce}, " +
				$"{nameof(TransactionNo)}:{TransactionNo}, " +
				"UserName: " + this.UserName + ", AccountName: " + this.AccountName + ", Route: " + this.Route + ", Method: " + this.Method + ", " +
				$"{nameof(Side)}: {Side}, " +
				$"{nameof(Time)}: {Time}, " +
				$"{nameof(ServerTime)}: {ServerTime}";
		}
	}
}
