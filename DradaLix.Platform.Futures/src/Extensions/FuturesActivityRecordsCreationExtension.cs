/*
 * Turns each kind of futures execution message into an ActivityRecordModel. Every overload stamps
 * MarketType "Futures", copies market and server times, and takes Date as the calendar day of the
 * market time. Status is fixed by message type, running from Received for a new order through
 * Accepted, Pending, fills, cancels and rejects to Alert and SendError. Message holds the full
 * ToString text of the source, while Brief is a short space-separated summary of its key fields.
 * Order-style messages print a null or "ALL" exchange as "SMART".
 */
using System;

using DradaLix.Framework.Messages;
using DradaLix.Platform.Enums;
using DradaLix.Platform.Models.ExecutionData;

namespace DradaLix.Platform.Futures.Extensions
{
  public static class FuturesActivityRecordsCreationExtension
  {
    /// <summary>
    /// The brief lists symbol, side, type, size, price and stop price, then time in force,
    /// exchange, client order id and account. Both prices use six decimals, so 1234.5 prints as
    /// 1234.500000. OrderId is the client order id, as for FuturesSending, whereas the later stages
    /// key on TicketNo.
    /// </summary>
    public static ActivityRecordModel
      ToFuturesActivityRecordModel(this NewFuturesOrder order)
    {
      var message = order.ToString();

      var brief = string.Format(
        "{0} {1} {2} {3} {4:F6} {5:F6} {6} {7} {8} {9}",
        order.Symbol,
        order.Side,
        order.OrderType,
        order.Shares,
        order.Price,
        order.StopPrice,
        order.TimeInForce,
        order.Exchange == null || order.Exchange == "ALL"
          ? "SMART"
          : order.Exchange,
        order.ClientOrderId,
        order.AccountName);

      return new ActivityRecordModel
               {
                 MarketType = "Futures",
                 MarketTime = order.Time,
                 ServerTime = order.ServerTime,
                 Date = order.Time.Date,
                 Status = OrderStatus.Received,
                 AccountName = order.AccountName,
                 UserName = order.UserName,
                 OrderId = order.ClientOrderId,
                 Message = message,
                 Brief = brief,
                 ActivityOrderId = order.ActivityOrderId
               };
    }

    /// <summary>
    /// Unlike the new-order brief, the exchange comes before time in force and no stop price is
    /// printed. The ticket number sits next to the client order id, but OrderId still uses the
    /// client order id.
    /// </summary>
    public static ActivityRecordModel
      ToFuturesActivityRecordModel(this FuturesSending item)
    {
      var message = item.ToString();

      var brief = string.Format(
        "{0} {1} {2} {3} {4:F6} {5} {6} {7} {8} {9}",
        item.Symbol,
        item.Side,
        item.OrderType,
        item.Shares,
        item.Price,
        item.Exchange == null || item.Exchange == "ALL"
          ? "SMART"
          : item.Exchange,
        item.TimeInForce,
        item.ClientOrderId,
        item.TicketNo,
        item.AccountName);

      return new ActivityRecordModel
               {
                 MarketType = "Futures",
                 MarketTime = item.Time,
                 ServerTime = item.ServerTime,
                 Date = item.Time.Date,
                 Status = OrderStatus.Accepted,
                 AccountName = item.AccountName,
                 UserName = item.UserName,
                 OrderId = item.ClientOrderId,
                 Message = message,
                 Brief = brief,
                 ActivityOrderId = item.ActivityOrderId
               };
    }

    /// <summary>
    /// Pending records print the pending size PendShares rather than Shares. They use the ticket
    /// number as OrderId, as do every overload below except the alert and the order error.
    /// </summary>
    public static ActivityRecordModel
      ToFuturesActivityRecordModel(this FuturesPending item)
    {
      var message = item.ToString();

      var brief = string.Format(
        "{0} {1} {2} {3} {4:F6} {5:F6} {6} {7} {8} {9}",
        item.Symbol,
        item.Side,
        item.OrderType,
        item.PendShares,
        item.Price,
        item.StopPrice,
        item.Exchange == null || item.Exchange == "ALL"
          ? "SMART"
          : item.Exchange,
        item.TimeInForce,
        item.TicketNo,
        item.AccountName);

      return new ActivityRecordModel
               {
                 MarketType = "Futures",
                 MarketTime = item.Time,
                 ServerTime = item.ServerTime,
                 Date = item.Time.Date,
                 Status = OrderStatus.Pending,
                 AccountName = item.AccountName,
                 UserName = item.UserName,
                 OrderId = item.TicketNo.ToString(),
                 Message = message,
                 Brief = brief,
                 ActivityOrderId = item.ActivityOrderId
               };
    }

    /// <summary>
    /// Trades whose remaining size has an absolute value below this count as complete when choosing
    /// between Filled and PartiallyFilled.
    /// </summary>
    private const decimal Tolerance = 0.001m;

    public static ActivityRecordModel
      ToFuturesActivityRecordModel(this FuturesTrade item)
    {
      var message = item.ToString();

      var brief = string.Format(
        "{0} {1} {2} {3} {4:F6} {5} {6} {7}",
        item.Symbol,
        item.Side,
        item.OrderType,
        item.ExecShares,
        item.ExecPrice,
        item.Exchange == null || item.Exchange == "ALL"
          ? "SMART"
          : item.Exchange,
        item.TicketNo,
        item.AccountName);

      // Example: a RemainShares of 0.0004 or -0.0004 gives Filled. A value of 0.001 is not below
      // the tolerance and gives PartiallyFilled, as does 3.
      return new ActivityRecordModel
               {
                 MarketType = "Futures",
                 MarketTime = item.Time,
                 ServerTime = item.ServerTime,
                 Date = item.Time.Date,
                 Status = Math.Abs(item.RemainShares) < Tolerance
                            ? OrderStatus.Filled
                            : OrderStatus.PartiallyFilled,
                 AccountName = item.AccountName,
                 UserName = item.UserName,
                 OrderId = item.TicketNo.ToString(),
                 Message = message,
                 Brief = brief,
                 ActivityOrderId = item.ActivityOrderId
               };
    }

    /// <summary>
    /// Position briefs carry no order type or exchange. UserName is not assigned, so the record
    /// keeps whatever default the model gives it.
    /// </summary>
    public static ActivityRecordModel
      ToFuturesActivityRecordModel(this FuturesPosition item)
    {
      var message = item.ToString();

      var brief = string.Format(
        "{0} {1} {2} {3:F6} {4} {5}",
        item.Symbol,
        item.Side,
        item.Shares,
        item.Price,
        item.TicketNo,
        item.AccountName);

      return new ActivityRecordModel
               {
                 MarketType = "Futures",
                 MarketTime = item.Time,
                 ServerTime = item.ServerTime,
                 Date = item.Time.Date,
                 Status = OrderStatus.PositionUpdate,
                 AccountName = item.AccountName,
                 OrderId = item.TicketNo.ToString(),
                 Message = message,
                 Brief = brief,
                 ActivityOrderId = item.ActivityOrderId
               };
    }

    /// <summary>
    /// An order reject gets Status Rejected, and its brief prints the reject reason and rejected
    /// size next to symbol, ticket and account.
    /// </summary>
    public static ActivityRecordModel
      ToFuturesActivityRecordModel(this FuturesReject item)
    {
      var message = item.ToString();

      var brief = string.Format(
        "{0} {1} {2} {3} {4}",
        item.Symbol,
        item.RejectReason,
        item.RejectShares,
        item.TicketNo,
        item.AccountName);

      return new ActivityRecordModel
               {
                 MarketType = "Futures",
                 MarketTime = item.Time,
                 ServerTime = item.ServerTime,
                 Date = item.Time.Date,
                 Status = OrderStatus.Rejected,
                 AccountName = item.AccountName,
                 UserName = item.UserName,
                 OrderId = item.TicketNo.ToString(),
                 Message = message,
                 Brief = brief,
                 ActivityOrderId = item.ActivityOrderId
               };
    }

    /// <summary>
    /// Status CancelRejected keeps a failed cancel apart from an order reject, which uses Rejected;
    /// both key the record on TicketNo. The brief carries no symbol or size.
    /// </summary>
    public static ActivityRecordModel
      ToFuturesActivityRecordModel(
      this FuturesCancelReject item)
    {
      var message = item.ToString();
      var brief = string.Format(
        "{0} {1} {2}", item.RejectReason, item.TicketNo, item.AccountName);

      return new ActivityRecordModel
               {
                 MarketType = "Futures",
                 MarketTime = item.Time,
                 ServerTime = item.ServerTime,
                 Date = item.Time.Date,
                 Status = OrderStatus.CancelRejected,
                 AccountName = item.AccountName,
                 UserName = item.UserName,
                 OrderId = item.TicketNo.ToString(),
                 Message = message,
                 Brief = brief,
                 ActivityOrderId = item.ActivityOrderId
               };
    }

    /// <summary>
    /// The brief prints the cancel's own CancelTicketNo as well as the order's ticket. OrderId is
    /// the order's TicketNo, so it matches the OrderId of that order's pending, trade and canceled
    /// records.
    /// </summary>
    public static ActivityRecordModel
      ToFuturesActivityRecordModel(this FuturesCancelling item)
    {
      var message = item.ToString();

      var brief = string.Format(
        "{0} {1} {2} {3}",
        item.ClientOrderId,
        item.CancelTicketNo,
        item.TicketNo,
        item.AccountName);

      return new ActivityRecordModel
               {
                 MarketType = "Futures",
                 MarketTime = item.Time,
                 ServerTime = item.ServerTime,
                 Date = item.Time.Date,
                 Status = OrderStatus.CancelAccepted,
                 AccountName = item.AccountName,
                 UserName = item.UserName,
                 OrderId = item.TicketNo.ToString(),
                 Message = message,
                 Brief = brief,
                 ActivityOrderId = item.ActivityOrderId
               };
    }

    /// <summary>
    /// The brief starts with the order ticket and prints both canceled and remaining sizes, so a
    /// partial cancel shows how much of the order is left.
    /// </summary>
    public static ActivityRecordModel
      ToFuturesActivityRecordModel(this FuturesCanceled item)
    {
      var message = item.ToString();

      var brief = string.Format(
        "{0} {1} {2} {3} {4} {5}",
        item.TicketNo,
        item.CancelTicketNo,
        item.CancelReason,
        item.CanceledShares,
        item.RemainShares,
        item.AccountName);

      return new ActivityRecordModel
               {
                 MarketType = "Futures",
                 MarketTime = item.Time,
                 ServerTime = item.ServerTime,
                 Date = item.Time.Date,
                 Status = OrderStatus.Cancelled,
                 AccountName = item.AccountName,
                 UserName = item.UserName,
                 OrderId = item.TicketNo.ToString(),
                 Message = message,
                 Brief = brief,
                 ActivityOrderId = item.ActivityOrderId
               };
    }

    /// <summary>
    /// A cancel request is recorded as CancelSent and keyed on the ticket of the order being
    /// canceled; its brief starts with the account rather than the ticket.
    /// </summary>
    public static ActivityRecordModel
      ToFuturesActivityRecordModel(this CancelFuturesOrder item)
    {
      var message = item.ToString();

      var brief = string.Format(
        "{0} {1} {2}", item.AccountName, item.ClientOrderId, item.TicketNo);

      return new ActivityRecordModel
               {
                 MarketType = "Futures",
                 MarketTime = item.Time,
                 ServerTime = item.ServerTime,
                 Date = item.Time.Date,
                 Status = OrderStatus.CancelSent,
                 AccountName = item.AccountName,
                 UserName = item.UserName,
                 OrderId = item.TicketNo.ToString(),
                 Message = message,
                 Brief = brief,
                 ActivityOrderId = item.ActivityOrderId
               };
    }

    /// <summary>
    /// Alerts are not tied to a ticket here. OrderId is the literal "0", UserName is empty and
    /// ActivityOrderId keeps its default. The alert text fills both Message and Brief.
    /// </summary>
    public static ActivityRecordModel
      ToFuturesActivityRecordModel(this FuturesAlert item)
    {
      return new ActivityRecordModel
               {
                 MarketType = "Futures",
                 MarketTime = item.Time,
                 ServerTime = item.ServerTime,
                 Date = item.Time.Date,
                 Status = OrderStatus.Alert,
                 AccountName = item.AccountName,
                 UserName = string.Empty,
                 OrderId = "0",
                 Message = item.Message,
                 Brief = item.Message
               };
    }

    /// <summary>
    /// A null message, or the exact text "Invalid Shares Count.", becomes "Invalid Size Count." in
    /// both Message and Brief; any other text passes through unchanged. OrderId is the client order
    /// id and UserName is empty.
    /// </summary>
    public static ActivityRecordModel
      ToFuturesActivityRecordModel(this FuturesOrderError item)
    {
      var r = new ActivityRecordModel
                {
                  MarketType = "Futures",
                  MarketTime = item.Time,
                  ServerTime = item.ServerTime,
                  Date = item.Time.Date,
                  Status = OrderStatus.SendError,
                  AccountName = item.AccountName,
                  UserName = string.Empty,
                  OrderId = item.ClientOrderId,
                  Message = item.Message == null || item.Message == "Invalid Shares Count." 
                                       ? "Invalid Size Count."
                                       : item.Message,
                  
                  Brief = item.Message == null || item.Message == "Invalid Shares Count." 
                                       ? "Invalid Size Count."
                                       : item.Message
                };
      return r;
    }
  }
}
