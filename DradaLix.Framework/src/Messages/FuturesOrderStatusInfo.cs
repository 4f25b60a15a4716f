using System;
using DradaLix.Interfaces;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Flattened view of one order built from whichever lifecycle message is at hand; each
    /// constructor sets OrderStatus from the message type and copies only the fields that message
    /// carries, leaving the rest null.
    /// </summary>
    [Export]
    [DradaLixPacket]
    public class FuturesOrderStatusInfo : UserFuturesExecutionData
    {
        /// <summary>
        /// Contains order status
        /// </summary>
        public CryptoOrderStatus OrderStatus { get; set; }

        #region SecuritiesExecution & FuturesExecution 

        /// <summary>
        /// unique clients order id
        /// </summary>
        public string ClientOrderId { get; set; }
        /// <summary>
        /// original Client OrderId for CancelFutureOrider, FutureCancel,FutureCancelReject,
        /// </summary>
        public string OriginalClientOrderId { get; set; }
        /// <summary>
        /// Match no of executions 
        /// </summary>
        public long? MatchNo { get; set; }
        /// <summary>
        /// Cancel Ticket No for FuturesCancel, FuturesCancelReject and FuturesCancelling
        /// </summary>
        public long? CancelTicketNo { get; set; }
        /// <summary>
        /// Reference TicketNo of order FuturesSending, FuturesCancelling, FuturesCancelReject, CancelFutureOrder/for cancel
        /// </summary>
        public long? ReferenceTicketNo { get; set; }
        /// <summary>
        /// Rejection Number of order in FuturesRejection
        /// </summary>
        public long? RejectNo { get; set; }

        /// <summary>
        /// name of account which sent FuturesSending, FuturesCancelling, FuturesCancelReject, CancelFutureOrder for cancel
        /// </summary>
        public string ReferenceAccountName { get; set; }
        /// <summary>
        /// ticker of security, inherited
        /// </summary>
        public string Symbol { get; set; }
        /// <summary>
        /// exchange where order was executed or entered, inherited
        /// </summary>
        public string Exchange { get; set; }
        /// <summary>
        /// Number of Shares of order, original value from FuturesSending
        /// </summary>
        public decimal? EntryShares { get; set; }
        /// <summary>
        /// Number of Shares Executed by order
        /// </summary>
        public decimal? ExecShares { get; set; }
        /// <summary>
        /// Number of Shares Remaining of order
        /// </summary>
        public decimal? RemainShares { get; set; }

        /// <summary>
        /// Number of Shares Canceled by order, usually will be equal to RemainShares but could be less in case of partial fills
        /// </summary>
        public decimal? CanceledShares { get; set; }
        /// <summary>
        /// Number of Shares Rejected  by order
        /// </summary>
        public decimal? RejectShares { get; set; }
        /// <summary>
        /// Price of order, EntryPrice for FuturesTrade, original Price for FuturesSending, FuturesOrder 
        /// </summary>
        public decimal? Price { get; set; }
        /// <summary>
        /// Stop Price of order, original Price for FuturesSending, FuturesOrder 
        /// </summary>
        public decimal? StopPrice { get; set; }
        /// <summary>
        /// Executed Price of order
        /// </summary>
        public decimal? ExecPrice { get; set; }
        /// <summary>
        /// Pnl of order 
        /// </summary>
        public decimal? Pnl { get; set; }
        /// <summary>
        /// Cancel Reason
        /// </summary>
        public string CancelReason { get; set; }
        /// <summary>
        /// Reject Reason
        /// </summary>
        public string RejectReason { get; set; }
        /// <summary>
        /// Order Type of order, inherited
        /// </summary>
        public CryptoOrderType? OrderType { get; set; }

        /// <summary>
        /// Order Side of order, inherited, added combo type
        /// </summary>
        public CryptoOrderSide? Side { get; set; }
        /// <summary>
        /// TIF of order
        /// </summary>
        public CryptoTimeInForce? TimeInForce { get; set; }

        /// <summary>
        /// ErrorMessage contains error in orders if failed on any stage 
        /// </summary>
        public string ErrorMessage { get; set; }

        #endregion SecuritiesExecution & FuturesExecution                                    


        /// <summary>
        /// Copies the identity and timing fields shared by every user execution message, so each
        /// constructor can start from the same base.
        /// </summary>
        private void SetUserExecutionFields(UserFuturesExecutionData userExecutionData)
        {
            this.UserName = userExecutionData.UserName;
            this.AccountName = userExecutionData.AccountName;
            this.Time = userExecutionData.Time;
            this.ServerTime = userExecutionData.ServerTime;
            this.TicketNo = userExecutionData.TicketNo;
            this.ActivityOrderId = userExecutionData.ActivityOrderId;
        }

        private void SetExecutionCancelMessageFields(FuturesExecutionCancelMessage executionCancelMessage)
        {
            this.CancelTicketNo = executionCancelMessage.CancelTicketNo;
        }

        /// <summary>
        /// Only ClientOrderId is taken from the base order; other order fields come from the
        /// FuturesSending passed alongside.
        /// </summary>
        private void SetBaseOrderFields(BaseFuturesOrder baseOrder)
        {
            this.ClientOrderId = baseOrder.ClientOrderId;
        }

        /// <summary>
        /// EntryPrice of the trade lands in Price, so Price on a filled status is the entry price,
        /// not a separate order price.
        /// </summary>
        private void SetBaseTradeFields(BaseFuturesTrade baseTrade)
        {
            this.Symbol = baseTrade.Symbol;
            this.Price = baseTrade.EntryPrice;
            this.ExecPrice = baseTrade.ExecPrice;
            this.EntryShares = baseTrade.EntryShares;
            this.ExecShares = baseTrade.ExecShares;
            this.RemainShares = baseTrade.RemainShares;
            this.TimeInForce = baseTrade.TimeInForce;
            this.OrderType = baseTrade.OrderType;
            this.Side = baseTrade.Side;
            this.Exchange = baseTrade.Exchange;
        }

        /// <summary>
        /// Used where a status message lacks the order details; the original sending supplies them,
        /// with Shares mapped to EntryShares.
        /// </summary>
        private void SetSendingFields(FuturesSending sending)
        {
            SetUserExecutionFields(sending);
            this.ClientOrderId = sending.ClientOrderId;
            this.Exchange = sending.Exchange;
            this.OrderType = sending.OrderType;
            this.Price = sending.Price;
            this.EntryShares = sending.Shares;
            this.Side = sending.Side;
            this.StopPrice = sending.StopPrice;
            this.Symbol = sending.Symbol;
            this.TimeInForce = sending.TimeInForce;
        }

        public FuturesOrderStatusInfo()
        {

        }

        /// <summary>
        /// The status is CANCELED even when CanceledShares is less than RemainShares, so
        /// callers compare the share counts to spot partial fills.
        /// </summary>
        public FuturesOrderStatusInfo(FuturesCanceled canceled)
        {
            this.OrderStatus = CryptoOrderStatus.CANCELED;

            SetUserExecutionFields(canceled);
            SetExecutionCancelMessageFields(canceled);
            this.ClientOrderId = canceled.ClientOrderId;
            this.OriginalClientOrderId = canceled.OriginalClientOrderId;
            this.MatchNo = canceled.MatchNo;
            this.Symbol = canceled.Symbol;
            this.TimeInForce = canceled.TimeInForce;
            this.OrderType = canceled.OrderType;
            this.Side = canceled.Side;
            this.Price = canceled.Price;
            this.StopPrice = canceled.StopPrice;
            this.Exchange = canceled.Exchange;
            this.EntryShares = canceled.EntryShares;
            this.RemainShares = canceled.RemainShares;
            this.CanceledShares = canceled.CanceledShares;
            this.CancelReason = canceled.CancelReason;
        }

        /// <summary>
        /// Sending fields are applied first so the cancelling message's ClientOrderId overrides the
        /// one from the original order.
        /// </summary>
        public FuturesOrderStatusInfo(FuturesCancelling cancelling, FuturesSending sending)
        {
            this.OrderStatus = CryptoOrderStatus.CANCEL_SENT;
            SetSendingFields(sending);
            SetExecutionCancelMessageFields(cancelling);
            this.ClientOrderId = cancelling.ClientOrderId;
            this.OriginalClientOrderId = cancelling.OriginalClientOrderId;
        }

        /// <summary>
        /// SetBaseOrderFields runs after SetSendingFields, so the cancel request's ClientOrderId
        /// replaces the original order's; the original stays in OriginalClientOrderId.
        /// </summary>
        public FuturesOrderStatusInfo(CancelFuturesOrder cancelOrder, FuturesSending sending)
        {
            this.OrderStatus = CryptoOrderStatus.CANCEL_SENDING;
            SetSendingFields(sending);
            SetBaseOrderFields(cancelOrder);
            this.CancelTicketNo = cancelOrder.CancelTicketNo;
            this.OriginalClientOrderId = cancelOrder.OriginalClientOrderId;
        }

        public FuturesOrderStatusInfo(FuturesCancelReject cancelReject)
        {
            this.OrderStatus = CryptoOrderStatus.CANCEL_REJECTED;
            SetUserExecutionFields(cancelReject);
            SetExecutionCancelMessageFields(cancelReject);
            this.ClientOrderId = cancelReject.ClientOrderId;
            this.OriginalClientOrderId = cancelReject.OriginalClientOrderId;
            this.Symbol = cancelReject.Symbol;
            this.TimeInForce = cancelReject.TimeInForce;
            this.OrderType = cancelReject.OrderType;
            this.Side = cancelReject.Side;
            this.EntryShares = cancelReject.EntryShares;
            this.Price = cancelReject.Price;
            this.StopPrice = cancelReject.StopPrice;
            this.Exchange = cancelReject.Exchange;
            this.RejectReason = cancelReject.RejectReason;
        }

        /// <summary>
        /// PendShares goes into RemainShares; ExecShares stays null for a pending order.
        /// </summary>
        public FuturesOrderStatusInfo(FuturesPending pending)
        {
            this.OrderStatus = CryptoOrderStatus.PENDING;
            SetUserExecutionFields(pending);
            this.ClientOrderId = pending.ClientOrderId;
            this.Symbol = pending.Symbol;
            this.TimeInForce = pending.TimeInForce;
            this.OrderType = pending.OrderType;
            this.Side = pending.Side;
            this.RemainShares = pending.PendShares;
            this.EntryShares = pending.EntryShares;
            this.Price = pending.Price;
            this.StopPrice = pending.StopPrice;
            this.Exchange = pending.Exchange;
        }

        /// <summary>
        /// The sending argument is accepted but never read; every field comes from the reject
        /// itself.
        /// </summary>
        public FuturesOrderStatusInfo(FuturesReject reject, FuturesSending sending)
        {
            this.OrderStatus = CryptoOrderStatus.REJECTED;
            SetUserExecutionFields(reject);
            this.ClientOrderId = reject.ClientOrderId;
            this.RejectNo = reject.RejectNo;
            this.Symbol = reject.Symbol;
            this.TimeInForce = reject.TimeInForce;
            this.OrderType = reject.OrderType;
            this.Side = reject.Side;
            this.EntryShares = reject.EntryShares;
            this.RejectShares = reject.RejectShares;
            // Remaining shares are what was not rejected, e.g. EntryShares 10 with RejectShares 4
            // gives RemainShares 6.
            this.RemainShares = reject.EntryShares - reject.RejectShares;
            this.Price = reject.Price;
            this.StopPrice = reject.StopPrice;
            this.Exchange = reject.Exchange;
            this.RejectReason = reject.RejectReason;
        }

        public FuturesOrderStatusInfo(FuturesSending sending)
        {
            this.OrderStatus = CryptoOrderStatus.SENDING;
            SetSendingFields(sending);
        }

        /// <summary>
        /// Marked Filled for every trade message, including partial executions where RemainShares
        /// is still above zero.
        /// </summary>
        public FuturesOrderStatusInfo(FuturesTrade trade)
        {
            this.OrderStatus = CryptoOrderStatus.EXECUTED;
            SetUserExecutionFields(trade);
            SetBaseTradeFields(trade);
            this.ClientOrderId = trade.ClientOrderId;
            this.MatchNo = trade.MatchNo;
            this.Pnl = trade.Pnl;
        }
    }
}
