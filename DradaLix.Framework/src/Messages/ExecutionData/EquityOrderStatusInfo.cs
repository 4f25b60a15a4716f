/*
 * Builds one order-status snapshot from many kinds of equity execution message. Each constructor
 * fixes OrderStatus to one value and copies what its source message carries, leaving the rest
 * unset. Private helpers copy shared groups of fields: user and ticket data, the cancel, replace
 * or delivery ticket with its transaction number, the base order id, and trade prices and shares.
 * Constructors that also take an EquitySending call SetSendingFields first and then apply the
 * specific message. Later assignments therefore win where both sources carry the same field, such
 * as ClientOrderId.
 */
using DradaLix.Framework.Messages;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;
using DradaLix.Shared.Enums.Execution;
using System;
using System.Composition;

namespace DradaLix.Framework.Messages.ExecutionData
{
    [Export, DradaLixPacket]
    public class EquityOrderStatusInfo : UserExecutionData
    {
		//Disclaimer: In general property names should match the ones in EquityTradingBO.
		//The only exception now is ClientOrderId

		public EquityOrderStatus OrderStatus { get; set; }
		public string ClientOrderId { get; set; }
		public string OriginalClientOrderId { get; set; }
		/// <summary>
		/// Nullable properties stay null whenever the constructor used has no source for them; for
		/// example, the Pending constructor never sets MatchNo, CancelTicketNo or Pnl.
		/// </summary>
		public long? MatchNo { get; set; }
		public long? CancelTicketNo { get; set; }
		public long? ReplaceTicketNo { get; set; }
		public long? ReferenceTicketNo { get; set; }
		public long? DeliveryTicketNo { get; set; }

		public long? RejectNo { get; set; }
		/// <summary>
		/// TransactionNo is not nullable, so unlike the ticket numbers it always holds a value,
		/// written by the cancel, replace and delivery helpers or directly by the replaced,
		/// commodity and delivery-order constructors.
		/// </summary>
		public Guid TransactionNo { get; set; }
		public string ReferenceAccountName { get; set; }
		public string Symbol { get; set; }
		public bool? IsHidden { get; set; }
		public string Method { get; set; }
		public string Route { get; set; }		
		public double? Commission { get; set; }
		public int? EntryShares { get; set; }
		public int? ExecShares { get; set; }
		public int? RemainShares { get; set; }
		public int? CanceledShares { get; set; }
		public int? ReplacedShares { get; set; }
		public int? RejectShares { get; set; }
		public double? Price { get; set; }
		public double? StopPrice { get; set; }
		public double? ExecPrice { get; set; }
		public double? Pnl { get; set; }
		public string CancelReason { get; set; }
		public string ReplaceReason { get; set; }
		public string RejectReason { get; set; }

		public EquityOrderType? OrderType { get; set; }
		public EquityOrderSide? Side { get; set; }
		public EquityTimeInForce? TimeInForce { get; set; }

		public string ErrorMessage { get; set; }

		/// <summary>
		/// Copies identity, time and ticket fields from the base execution data. SetSendingFields
		/// also calls it, so in every constructor that uses SetSendingFields these values come from
		/// the sending message rather than from the status message itself.
		/// </summary>
		private void SetUserExecutionFields(UserExecutionData userExecutionData)
		{
			//We set these fields for all the ExecutionMessages in this class
			this.UserName = userExecutionData.UserName;
			this.AccountName = userExecutionData.AccountName;
			this.Time = userExecutionData.Time;
			this.ServerTime = userExecutionData.ServerTime;
			this.TicketNo = userExecutionData.TicketNo;
			this.ActivityOrderId = userExecutionData.ActivityOrderId;
		}

		/// <summary>
		/// The cancel, replace and delivery helpers each set their ticket number together with
		/// TransactionNo, so TransactionNo ends up holding whatever the last helper or direct
		/// assignment wrote.
		/// </summary>
		private void SetExecutionCancelMessageFields(EquityExecutionCancelMessage equityExecutionCancelMessage)
		{
			this.CancelTicketNo = equityExecutionCancelMessage.CancelTicketNo;
			this.TransactionNo = equityExecutionCancelMessage.TransactionNo;
		}

		private void SetExecutionReplaceMessageFields(EquityExecutionReplaceMessage equityExecutionReplaceMessage)
		{
			this.ReplaceTicketNo = equityExecutionReplaceMessage.ReplaceTicketNo;
			this.TransactionNo = equityExecutionReplaceMessage.TransactionNo;
		}

		private void SetExecutionDeliveryMessageFields(EquityExecutionDeliveryMessage equityExecutionDeliveryMessage)
		{
			//We want to have a generic CancelTicketNo, independent of the source. As we never change the CancelTicketNo in the order info after its creation, this should be safe.
			this.CancelTicketNo = equityExecutionDeliveryMessage.DeliveryTicketNo;
			this.TransactionNo = equityExecutionDeliveryMessage.TransactionNo;
		}

		/// <summary>
		/// Only ClientOrderId is taken from an order request; the order constructors then set their
		/// own ticket and original-id fields after it.
		/// </summary>
		private void SetBaseOrderFields(BaseEquityOrder baseEquityOrder)
		{
			this.ClientOrderId = baseEquityOrder.ClientOrderId;
		}
		/// <summary>
		/// The trade's EntryPrice, not ExecPrice, becomes Price, and ExecPrice is kept separately.
		/// When called after SetSendingFields, these trade values replace the sending message's
		/// Symbol, Price, Route, Method, OrderType, Side, TimeInForce and EntryShares, while
		/// IsHidden and StopPrice stay as sent.
		/// </summary>
		private void SetBaseTradeFields(BaseEquityTrade baseEquityTrade)
		{
			this.Symbol = baseEquityTrade.Symbol;
			this.Price = baseEquityTrade.EntryPrice;
			this.ExecPrice = baseEquityTrade.ExecPrice;
			this.EntryShares = baseEquityTrade.EntryShares;
			this.ExecShares = baseEquityTrade.ExecShares;
			this.RemainShares = baseEquityTrade.RemainShares;
			this.TimeInForce = baseEquityTrade.TimeInForce;
			this.OrderType = baseEquityTrade.OrderType;
			this.Side = baseEquityTrade.Side;
			this.Route = baseEquityTrade.Route;
			this.Method = baseEquityTrade.Method;
			this.Commission = baseEquityTrade.Commission;
		}

		/// <summary>
		/// Fills the order's original parameters from the sending message, with its Shares stored
		/// as EntryShares; status constructors call this first so their own fields can overwrite
		/// these.
		/// </summary>
		private void SetSendingFields(EquitySending equitySending)
		{
			this.SetUserExecutionFields(equitySending);
			this.ClientOrderId = equitySending.ClientOrderId;
			this.IsHidden = equitySending.IsHidden;
			this.Method = equitySending.Method;
			this.OrderType = equitySending.OrderType;
			this.Price = equitySending.Price;
			this.Route = equitySending.Route;
			this.EntryShares = equitySending.Shares;
			this.Side = equitySending.Side;
			this.StopPrice = equitySending.StopPrice;
			this.Symbol = equitySending.Symbol;
			this.TimeInForce = equitySending.TimeInForce;
		}

		/// <summary>
		/// Leaves every property at its default value, including OrderStatus.
		/// </summary>
		public EquityOrderStatusInfo()
		{

		}

		/// <summary>
		/// Cancelled status comes entirely from the cancel confirmation, which carries its own
		/// order parameters, MatchNo and CanceledShares, so no EquitySending is needed.
		/// </summary>
		public EquityOrderStatusInfo(EquityCanceled equityCanceled)
		{
			this.OrderStatus = EquityOrderStatus.Cancelled;
			this.SetUserExecutionFields(equityCanceled);

			//ExecutionCancelMessage
			this.SetExecutionCancelMessageFields(equityCanceled);

			this.ClientOrderId = equityCanceled.ClientOrderId;
			this.OriginalClientOrderId = equityCanceled.OriginalClientOrderId;
			this.MatchNo = equityCanceled.MatchNo;
			this.Symbol = equityCanceled.Symbol;
			this.TimeInForce = equityCanceled.TimeInForce;
			this.OrderType = equityCanceled.OrderType;
			this.Side = equityCanceled.Side;
			this.Price = equityCanceled.Price;
			this.StopPrice = equityCanceled.StopPrice;
			this.Route = equityCanceled.Route;
			this.Method = equityCanceled.Method;
			this.EntryShares = equityCanceled.EntryShares;
			this.RemainShares = equityCanceled.RemainShares;
			this.CanceledShares = equityCanceled.CanceledShares;
			this.CancelReason = equityCanceled.CancelReason;
			this.IsHidden = equityCanceled.IsHidden;
		}
		public EquityOrderStatusInfo(EquityReplaced equityReplaced)
		{
			this.OrderStatus = EquityOrderStatus.Replaced;
			this.SetUserExecutionFields(equityReplaced);

			//ExecutionReplaceMessage
			this.SetExecutionReplaceMessageFields(equityReplaced);

			this.ClientOrderId = equityReplaced.ClientOrderId;
			this.OriginalClientOrderId = equityReplaced.OriginalClientOrderId;
			this.MatchNo = equityReplaced.MatchNo;
			this.TransactionNo = equityReplaced.TransactionNo;
			this.Symbol = equityReplaced.Symbol;
			this.TimeInForce = equityReplaced.TimeInForce;
			this.OrderType = equityReplaced.OrderType;
			this.Side = equityReplaced.Side;
			this.Price = equityReplaced.Price;
			this.StopPrice = equityReplaced.StopPrice;
			this.Route = equityReplaced.Route;
			this.Method = equityReplaced.Method;
			this.EntryShares = equityReplaced.EntryShares;
			this.RemainShares = equityReplaced.RemainShares;
			this.ReplacedShares = equityReplaced.ReplacedShares;
			this.ReplaceReason = equityReplaced.ReplaceReason;
			this.IsHidden = equityReplaced.IsHidden;
		}
		/// <summary>
		/// CancelSent: order parameters and user fields come from the sending message, then the
		/// cancel request's ClientOrderId replaces the one SetSendingFields wrote and its
		/// OriginalClientOrderId is added.
		/// </summary>
		public EquityOrderStatusInfo(EquityCancelling equityCancelling, EquitySending equitySending)
		{
			this.OrderStatus = EquityOrderStatus.CancelSent;
			this.SetSendingFields(equitySending);

			//ExecutionCancelMessage
			this.SetExecutionCancelMessageFields(equityCancelling);

			this.ClientOrderId = equityCancelling.ClientOrderId;
			this.OriginalClientOrderId = equityCancelling.OriginalClientOrderId;
		}
		public EquityOrderStatusInfo(EquityReplacement equityReplacement, EquitySending equitySending)
		{
			this.OrderStatus = EquityOrderStatus.ReplaceSent;
			this.SetSendingFields(equitySending);
			//ExecutionReplaceMessage
			this.SetExecutionReplaceMessageFields(equityReplacement);

			this.ClientOrderId = equityReplacement.ClientOrderId;
			this.OriginalClientOrderId = equityReplacement.OriginalClientOrderId;
		}
		/// <summary>
		/// CancelMandated takes CancelTicketNo straight from the order request and does not set
		/// TransactionNo, since neither SetExecutionCancelMessageFields nor a direct assignment
		/// runs here.
		/// </summary>
		public EquityOrderStatusInfo(CancelEquityOrder cancelEquityOrder, EquitySending equitySending)
		{
			this.OrderStatus = EquityOrderStatus.CancelMandated;
			this.SetSendingFields(equitySending);

			//BaseOrderFields
			this.SetBaseOrderFields(cancelEquityOrder);

			this.CancelTicketNo = cancelEquityOrder.CancelTicketNo;
			this.OriginalClientOrderId = cancelEquityOrder.OriginalClientOrderId;
		}
		public EquityOrderStatusInfo(EquityReplaceOrder replaceOrder, EquitySending equitySending)
		{
			this.OrderStatus = EquityOrderStatus.ReplaceMandated;
			this.SetSendingFields(equitySending);

			//OrderFields
			this.SetBaseOrderFields(replaceOrder);

			this.ReplaceTicketNo = replaceOrder.ReplaceTicketNo;
			this.OriginalClientOrderId = replaceOrder.OriginalClientOrderId;
		}
		public EquityOrderStatusInfo(EquityCancelReject equityCancelReject)
		{
			this.OrderStatus = EquityOrderStatus.CancelRejected;
			this.SetUserExecutionFields(equityCancelReject);

			//ExecutionCancelMessage
			this.SetExecutionCancelMessageFields(equityCancelReject);

			this.ClientOrderId = equityCancelReject.ClientOrderId;
			this.OriginalClientOrderId = equityCancelReject.OriginalClientOrderId;
			this.Symbol = equityCancelReject.Symbol;
			this.TimeInForce = equityCancelReject.TimeInForce;
			this.OrderType = equityCancelReject.OrderType;
			this.Side = equityCancelReject.Side;
			this.EntryShares = equityCancelReject.EntryShares;
			this.Price = equityCancelReject.Price;
			this.StopPrice = equityCancelReject.StopPrice;
			this.Method = equityCancelReject.Method;
			this.Route = equityCancelReject.Route;
			this.IsHidden = equityCancelReject.IsHidden;
			this.RejectReason = equityCancelReject.RejectReason;
		}
		/// <summary>
		/// The reject's nullable Price, StopPrice, EntryShares and IsHidden are copied as they
		/// arrive, so a field the reject omitted stays null in the snapshot.
		/// </summary>
		public EquityOrderStatusInfo(EquityReplaceReject equityReplaceReject)
		{
			this.OrderStatus = EquityOrderStatus.ReplaceRejected;
			this.SetUserExecutionFields(equityReplaceReject);

			//ExecutionReplaceMessage
			this.SetExecutionReplaceMessageFields(equityReplaceReject);

			this.ClientOrderId = equityReplaceReject.ClientOrderId;
			this.OriginalClientOrderId = equityReplaceReject.OriginalClientOrderId;
			this.Symbol = equityReplaceReject.Symbol;
			this.TimeInForce = equityReplaceReject.TimeInForce;
			this.OrderType = equityReplaceReject.OrderType;
			this.Side = equityReplaceReject.Side;
			this.EntryShares = equityReplaceReject.EntryShares;
			this.Price = equityReplaceReject.Price;
			this.StopPrice = equityReplaceReject.StopPrice;
			this.Method = equityReplaceReject.Method;
			this.Route = equityReplaceReject.Route;
			this.IsHidden = equityReplaceReject.IsHidden;
			this.RejectReason = equityReplaceReject.RejectReason;
		}
		/// <summary>
		/// SetSendingFields never writes OrderStatus, so setting it afterwards gives the same
		/// result as setting it first. The trade then overwrites most order parameters and adds its
		/// reference ticket, reference account and transaction number.
		/// </summary>
		public EquityOrderStatusInfo(CommodityTrade commodityTrade, EquitySending equitySending)
		{
			this.SetSendingFields(equitySending);
			this.OrderStatus = EquityOrderStatus.Transferred;

			//TradeFields
			this.SetBaseTradeFields(commodityTrade);
			this.ReferenceTicketNo = commodityTrade.ReferenceTicketNo;
			this.ReferenceAccountName = commodityTrade.ReferenceAccountName;
			this.TransactionNo = commodityTrade.TransactionNo;
		}
		/// <summary>
		/// DeliveryAccepted keeps the sending message's ClientOrderId, unlike DeliverySent, which
		/// replaces it with the delivery message's own.
		/// </summary>
		public EquityOrderStatusInfo(EquityDeliveryConfirmation equityDeliveryConfirmation, EquitySending equitySending)
		{
			this.SetSendingFields(equitySending);
			this.OrderStatus = EquityOrderStatus.DeliveryAccepted;

			//ExecutionDeliveryMessage
			this.SetExecutionDeliveryMessageFields(equityDeliveryConfirmation);

			this.ReferenceAccountName = equityDeliveryConfirmation.ReferenceAccountName;
		}
		/// <summary>
		/// Only this constructor fills DeliveryTicketNo; the other delivery constructors store
		/// their delivery ticket in CancelTicketNo through SetExecutionDeliveryMessageFields.
		/// </summary>
		public EquityOrderStatusInfo(EquityDeliveryOrder equityDeliveryOrder, EquitySending equitySending)
		{
			this.SetSendingFields(equitySending);
			this.OrderStatus = EquityOrderStatus.DeliveryMandated;

			//OrderFields
			this.SetBaseOrderFields(equityDeliveryOrder);

			this.DeliveryTicketNo = equityDeliveryOrder.DeliveryTicketNo;
			this.TransactionNo = equityDeliveryOrder.TransactionNo;
		}
		public EquityOrderStatusInfo(EquityDeliveryReject equityDeliveryReject, EquitySending equitySending)
		{
			this.SetSendingFields(equitySending);
			this.OrderStatus = EquityOrderStatus.DeliveryRejected;

			//ExecutionDeliveryMessage
			this.SetExecutionDeliveryMessageFields(equityDeliveryReject);

			this.RejectReason = equityDeliveryReject.RejectReason;
		}
		public EquityOrderStatusInfo(EquityDeliverySending equityDeliverySending, EquitySending equitySending)
		{
			this.SetSendingFields(equitySending);
			this.OrderStatus = EquityOrderStatus.DeliverySent;

			//ExecutionDeliveryMessage
			this.SetExecutionDeliveryMessageFields(equityDeliverySending);

			this.ClientOrderId = equityDeliverySending.ClientOrderId;
		}
		/// <summary>
		/// The pending message's PendShares is stored as RemainShares.
		/// </summary>
		public EquityOrderStatusInfo(EquityPending equityPending)
		{
			this.OrderStatus = EquityOrderStatus.Pending;
			this.SetUserExecutionFields(equityPending);
			this.ClientOrderId = equityPending.ClientOrderId;
			this.Symbol = equityPending.Symbol;
			this.TimeInForce = equityPending.TimeInForce;
			this.OrderType = equityPending.OrderType;
			this.Side = equityPending.Side;
			this.RemainShares = equityPending.PendShares;
			this.EntryShares = equityPending.EntryShares;
			this.Price = equityPending.Price;
			this.StopPrice = equityPending.StopPrice;
			this.Method = equityPending.Method;
			this.Route = equityPending.Route;
			this.IsHidden = equityPending.IsHidden;
		}
		public EquityOrderStatusInfo(EquityReject equityReject, EquitySending equitySending)
		{
			this.OrderStatus = EquityOrderStatus.Rejected;
			this.SetUserExecutionFields(equityReject);
			this.ClientOrderId = equityReject.ClientOrderId;
			this.RejectNo = equityReject.RejectNo;
			this.Symbol = equityReject.Symbol;
			this.TimeInForce = equityReject.TimeInForce;
			this.OrderType = equityReject.OrderType;
			this.Side = equityReject.Side;
			this.EntryShares = equityReject.EntryShares;
			this.RejectShares = equityReject.RejectShares;
			// RemainShares is derived rather than copied: with EntryShares 100 and RejectShares 30
			// it is 70, and a full reject of 100 shares gives 0.
			this.RemainShares = equityReject.EntryShares - equityReject.RejectShares;

			this.Price = equityReject.Price;
			this.StopPrice = equityReject.StopPrice;
			this.Method = equityReject.Method;
			this.Route = equityReject.Route;
			this.RejectReason = equityReject.RejectReason;
		}
		/// <summary>
		/// Sent status is the sending message copied through SetSendingFields and nothing else.
		/// </summary>
		public EquityOrderStatusInfo(EquitySending equitySending)
		{
			this.OrderStatus = EquityOrderStatus.Sent;
			this.SetSendingFields(equitySending);
		}
		/// <summary>
		/// Trade status is built from the trade alone: SetBaseTradeFields supplies symbol, prices,
		/// shares and routing, then the trade's ClientOrderId, MatchNo and Pnl are added.
		/// </summary>
		public EquityOrderStatusInfo(EquityTrade equityTrade)
		{
			this.OrderStatus = EquityOrderStatus.Trade;
			this.SetBaseTradeFields(equityTrade);
			this.ClientOrderId = equityTrade.ClientOrderId;
			this.MatchNo = equityTrade.MatchNo;
			this.Pnl = equityTrade.Pnl;
		}
    }
}
