/*
 * Reports that a replace request was rejected, giving the reject reason and the order parameters
 * as the rejecting side knew them. Price, StopPrice, EntryShares and IsHidden are nullable so a
 * reject can leave them out. ReplaceTicketNo and TransactionNo come from the base replace message,
 * and EquityOrderStatusInfo copies all of these into a ReplaceRejected snapshot.
 */
using DradaLix.Shared;
using DradaLix.Shared.Attributes;
using System.Composition;

namespace DradaLix.Framework.Messages.ExecutionData
{
	[Export, DradaLixPacket]
	public sealed class EquityReplaceReject : EquityExecutionReplaceMessage
	{
		public string ClientOrderId { get; set; }
		public string OriginalClientOrderId { get; set; }

		public string Symbol { get; set; }

		public EquityOrderSide Side { get; set; }
		public EquityOrderType OrderType { get; set; }
		public EquityTimeInForce TimeInForce { get; set; }

		public double? Price { get; set; }
		public double? StopPrice { get; set; }

		public int? EntryShares { get; set; }
		public string Route { get; set; }
		public string Method { get; set; }
		
		public bool? IsHidden { get; set; }
		
		public string RejectReason { get; set; }

		/// <summary>
		/// Produces one diagnostic line. A null nullable value prints as nothing after its label,
		/// so a missing price appears as "Price: , ".
		/// </summary>
		public override string ToString()
		{
			return "EquityReplaceReject:: ClientOrderId: " + this.ClientOrderId + ", OriginalClientOrderId: " + this.OriginalClientOrderId + ", " +
				$"{nameof(ReplaceTicketNo)}: {ReplaceTicketNo}, " +
				$"{nameof(TicketNo)}: {TicketNo}, " +
				$"{nameof(TransactionNo)}:{TransactionNo}, " +
				"UserName: " + this.UserName + ", AccountName: " + this.AccountName + ", Symbol: " + this.Symbol + ", " +
				$"{nameof(Side)}: {Side}, " +
				$"{nameof(OrderType)}: {OrderType}, " +
				$"{nameof(TimeInForce)}: {TimeInForce}, " +
				$"{nameof(IsHidden)}: {IsHidden}, " +
				$"{nameof(EntryShares)}: {EntryShares}, " +
				$"{nameof(Price)}: {Price}, " +
				$"{nameof(StopPrice)}: {StopPrice}, " +
				"Route: " + this.Route + ", Method: " + this.Method + $",{nameof(RejectReason)}:{RejectReason}, " +
				$"{nameof(Time)}: {Time}, " +
				$"{nameof(ServerTime)}: {ServerTime}";
		}
	}
}
