/*
 * Confirms that a replace took effect, reporting the match number, the shares replaced and still
 * remaining, and the order's parameters with the replace reason. Every value here is non-nullable.
 * The Replaced snapshot that EquityOrderStatusInfo builds from it therefore gets a non-null value
 * in each field it copies, even where the message only held a default such as zero.
 */
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages.ExecutionData
{
	[Export, DradaLixPacket]
	public sealed class EquityReplaced : EquityExecutionReplaceMessage
	{
		//Disclaimer: In general property names should match the ones in EquityTradingBO.
		//The only exception now is ClientOrderId

		public string ClientOrderId { get; set; }
		public string OriginalClientOrderId { get; set; }
		public long MatchNo { get; set; }
		public string Symbol { get; set; }

		public EquityOrderSide Side { get; set; }
		public EquityOrderType OrderType { get; set; }
		public EquityTimeInForce TimeInForce { get; set; }

		public double Price { get; set; }
		public double StopPrice { get; set; }

		public int EntryShares { get; set; }
		public int ReplacedShares { get; set; }
		public int RemainShares { get; set; }
		public string Route { get; set; }
		public string Method { get; set; }
		public bool IsHidden { get; set; }
		public string ReplaceReason { get; set; }

		/// <summary>
		/// Formats every field on one line for logging. Labels built with nameof follow a property
		/// rename, while the hand-written labels for ClientOrderId, OriginalClientOrderId,
		/// UserName, AccountName, Symbol, Route and Method do not.
		/// </summary>
		public override string ToString()
		{
			return "EquityReplaced:: ClientOrderId: " + this.ClientOrderId + ", OriginalClientOrderId: " + this.OriginalClientOrderId + ", " +
				   $"{nameof(ReplaceTicketNo)}: {ReplaceTicketNo}, {nameof(TicketNo)}: {TicketNo}, {nameof(MatchNo)}: {MatchNo}, {nameof(TransactionNo)}:{TransactionNo}, " +
				   "UserName: " + this.UserName + ", AccountName: " + this.AccountName + ", Symbol: " + this.Symbol + ", " +
				   $"{nameof(Side)}: {Side}, {nameof(OrderType)}: {OrderType}, {nameof(TimeInForce)}: {TimeInForce}, {nameof(IsHidden)}: {IsHidden}, " +
				   $"{nameof(EntryShares)}: {EntryShares}, {nameof(ReplacedShares)}: {ReplacedShares}, {nameof(RemainShares)}: {RemainShares}, " +
				   $"{nameof(Price)}: {Price}, {nameof(StopPrice)}: {StopPrice}, " +
				   "Route: " + this.Route + ", Method: " + this.Method + $", {nameof(ReplaceReason)}: {ReplaceReason}, " +
				   $"{nameof(Time)}: {Time}, {nameof(ServerTime)}: {ServerTime}";
		}
	}
}
