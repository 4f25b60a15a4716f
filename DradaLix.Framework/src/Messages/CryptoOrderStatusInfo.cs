/*
 * Flattens the different order lifecycle messages into one status record. Each constructor takes
 * one message kind, or a message plus its originating CryptoSending, sets the matching
 * CryptoOrderStatus and copies the fields that message carries. Each private helper copies one
 * layer of the message hierarchy, and the constructors combine them; where they overlap, the later
 * assignment wins. Fields are nullable, so a value that a message lacks stays null instead of
 * reading as zero.
 */
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages {
  [Export, DradaLixPacket]
  public class CryptoOrderStatusInfo : UserCryptoExecutionData {
    #region Properties
    public CryptoOrderStatus OrderStatus { get; set; }
    public string ClientOrderId { get; set; }
    public string OriginalClientOrderId { get; set; }
    public long? MatchNo { get; set; }
    public long? CancelTicketNo { get; set; }
    public long? ReferenceTicketNo { get; set; }
    public long? RejectNo { get; set; }
    public string ReferenceAccountName { get; set; }
    public string Symbol { get; set; }
    public string Exchange { get; set; }
    /// <summary>
    /// Share and price fields keep only what the source message supplies; for example, ExecShares
    /// is filled only when the status is built from a trade.
    /// </summary>
    public decimal? EntryShares { get; set; }
    public decimal? ExecShares { get; set; }
    public decimal? RemainShares { get; set; }
    public decimal? CanceledShares { get; set; }
    public decimal? RejectShares { get; set; }
    public decimal? Price { get; set; }
    public decimal? StopPrice { get; set; }
    public decimal? ExecPrice { get; set; }
    public decimal? Pnl { get; set; }
    public string CancelReason { get; set; }
    public string RejectReason { get; set; }
    public CryptoOrderType? OrderType { get; set; }
    public CryptoOrderSide? Side { get; set; }
    public CryptoTimeInForce? TimeInForce { get; set; }
    public string ErrorMessage { get; set; }
    #endregion

    #region Private Methods
    /// <summary>
    /// Copies the user, account, timestamps, ticket and ActivityOrderId from the
    /// UserCryptoExecutionData layer. SetSendingFields calls it, so constructors that use a sending
    /// take these values from the sending.
    /// </summary>
    private void SetUserExecutionFields(UserCryptoExecutionData userExecutionData) {
      UserName = userExecutionData.UserName;
      AccountName = userExecutionData.AccountName;
      Time = userExecutionData.Time;
      ServerTime = userExecutionData.ServerTime;
      TicketNo = userExecutionData.TicketNo;
      ActivityOrderId = userExecutionData.ActivityOrderId;
    }

    /// <summary>
    /// Only CancelTicketNo is copied; this class has no field for the message's TransactionNo.
    /// </summary>
    private void SetExecutionCancelMessageFields(CryptoExecutionCancelMessage executionCancelMessage) {
      CancelTicketNo = executionCancelMessage.CancelTicketNo;
    }

    private void SetBaseOrderFields(BaseCryptoOrder baseOrder) {
      ClientOrderId = baseOrder.ClientOrderId;
    }

    /// <summary>
    /// Maps the trade's EntryPrice into Price and its ExecPrice into ExecPrice, keeping the two
    /// prices apart.
    /// </summary>
    private void SetBaseTradeFields(BaseCryptoTrade baseTrade) {
      Symbol = baseTrade.Symbol;
      Price = baseTrade.EntryPrice;
      ExecPrice = baseTrade.ExecPrice;
      EntryShares = baseTrade.EntryShares;
      ExecShares = baseTrade.ExecShares;
      RemainShares = baseTrade.RemainShares;
      TimeInForce = baseTrade.TimeInForce;
      OrderType = baseTrade.OrderType;
      Side = baseTrade.Side;
      Exchange = baseTrade.Exchange;
    }

    /// <summary>
    /// Copies the sending's order details, storing its Shares as EntryShares; RemainShares is not
    /// set here.
    /// </summary>
    private void SetSendingFields(CryptoSending sending) {
      SetUserExecutionFields(sending);
      ClientOrderId = sending.ClientOrderId;
      Exchange = sending.Exchange;
      OrderType = sending.OrderType;
      Price = sending.Price;
      EntryShares = sending.Shares;
      Side = sending.Side;
      StopPrice = sending.StopPrice;
      Symbol = sending.Symbol;
      TimeInForce = sending.TimeInForce;
    }
    #endregion

    #region Constructors
    public CryptoOrderStatusInfo() { }

    public CryptoOrderStatusInfo(CryptoCanceled canceled) {
      OrderStatus = CryptoOrderStatus.CANCELED;
      SetUserExecutionFields(canceled);
      SetExecutionCancelMessageFields(canceled);
      ClientOrderId = canceled.ClientOrderId;
      OriginalClientOrderId = canceled.OriginalClientOrderId;
      MatchNo = canceled.MatchNo;
      Symbol = canceled.Symbol;
      TimeInForce = canceled.TimeInForce;
      OrderType = canceled.OrderType;
      Side = canceled.Side;
      Price = canceled.Price;
      StopPrice = canceled.StopPrice;
      Exchange = canceled.Exchange;
      EntryShares = canceled.EntryShares;
      // RemainShares and CanceledShares come straight from the message rather than being derived
      // here.
      RemainShares = canceled.RemainShares;
      CanceledShares = canceled.CanceledShares;
      CancelReason = canceled.CancelReason;
    }

    /// <summary>
    /// The order details and the user, account and time fields come from the sending; the
    /// cancelling message then overwrites ClientOrderId with its own. Reordering these steps would
    /// leave the sending's id in place.
    /// </summary>
    public CryptoOrderStatusInfo(CryptoCancelling cancelling, CryptoSending sending) {
      OrderStatus = CryptoOrderStatus.CANCEL_SENT;
      SetSendingFields(sending);
      SetExecutionCancelMessageFields(cancelling);
      ClientOrderId = cancelling.ClientOrderId;
      OriginalClientOrderId = cancelling.OriginalClientOrderId;
    }

    /// <summary>
    /// CancelCryptoOrder is not a CryptoExecutionCancelMessage, so CancelTicketNo is set directly.
    /// SetBaseOrderFields runs after SetSendingFields, so the cancel's ClientOrderId replaces the
    /// sending's, while the times and account still come from the sending.
    /// </summary>
    public CryptoOrderStatusInfo(CancelCryptoOrder cancelOrder, CryptoSending sending) {
      OrderStatus = CryptoOrderStatus.CANCEL_SENDING;
      SetSendingFields(sending);
      SetBaseOrderFields(cancelOrder);
      CancelTicketNo = cancelOrder.CancelTicketNo;
      OriginalClientOrderId = cancelOrder.OriginalClientOrderId;
    }

    /// <summary>
    /// No sending is passed here, so the order details come from the reject itself, and any
    /// nullable value it lacks stays null.
    /// </summary>
    public CryptoOrderStatusInfo(CryptoCancelReject cancelReject) {
      OrderStatus = CryptoOrderStatus.CANCEL_REJECTED;
      SetUserExecutionFields(cancelReject);
      SetExecutionCancelMessageFields(cancelReject);
      ClientOrderId = cancelReject.ClientOrderId;
      OriginalClientOrderId = cancelReject.OriginalClientOrderId;
      Symbol = cancelReject.Symbol;
      TimeInForce = cancelReject.TimeInForce;
      OrderType = cancelReject.OrderType;
      Side = cancelReject.Side;
      EntryShares = cancelReject.EntryShares;
      Price = cancelReject.Price;
      StopPrice = cancelReject.StopPrice;
      Exchange = cancelReject.Exchange;
      RejectReason = cancelReject.RejectReason;
    }

    /// <summary>
    /// PendShares is stored as RemainShares; for example, EntryShares 10 with PendShares 7 gives
    /// RemainShares 7.
    /// </summary>
    public CryptoOrderStatusInfo(CryptoPending pending) {
      OrderStatus = CryptoOrderStatus.PENDING;
      SetUserExecutionFields(pending);
      ClientOrderId = pending.ClientOrderId;
      Symbol = pending.Symbol;
      TimeInForce = pending.TimeInForce;
      OrderType = pending.OrderType;
      Side = pending.Side;
      RemainShares = pending.PendShares;
      EntryShares = pending.EntryShares;
      Price = pending.Price;
      StopPrice = pending.StopPrice;
      Exchange = pending.Exchange;
    }

    public CryptoOrderStatusInfo(CryptoReject reject, CryptoSending sending) {
      OrderStatus = CryptoOrderStatus.REJECTED;
      SetUserExecutionFields(reject);
      ClientOrderId = reject.ClientOrderId;
      RejectNo = reject.RejectNo;
      Symbol = reject.Symbol;
      TimeInForce = reject.TimeInForce;
      OrderType = reject.OrderType;
      Side = reject.Side;
      EntryShares = reject.EntryShares;
      RejectShares = reject.RejectShares;
      // Remaining shares are derived here: EntryShares 10 with RejectShares 4 gives RemainShares
      // 6, and a full reject of 10 gives 0.
      RemainShares = reject.EntryShares - reject.RejectShares;
      Price = reject.Price;
      StopPrice = reject.StopPrice;
      Exchange = reject.Exchange;
      RejectReason = reject.RejectReason;
    }

    /// <summary>
    /// A SENDING status holds only the sending's fields; the match, cancel and reject fields stay
    /// null.
    /// </summary>
    public CryptoOrderStatusInfo(CryptoSending sending) {
      OrderStatus = CryptoOrderStatus.SENDING;
      SetSendingFields(sending);
    }

    /// <summary>
    /// Time, user and account fields are copied from the trade message.
    /// </summary>
    public CryptoOrderStatusInfo(CryptoTrade trade) {
      // Pnl and MatchNo come from the trade; CancelTicketNo and RejectNo stay null.
      OrderStatus = CryptoOrderStatus.EXECUTED;
      SetUserExecutionFields(trade);
      SetBaseTradeFields(trade);
      ClientOrderId = trade.ClientOrderId;
      MatchNo = trade.MatchNo;
      Pnl = trade.Pnl;
    }
    #endregion
  }
}
