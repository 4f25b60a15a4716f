/*
 * Turns each kind of crypto order-flow message into an ActivityRecordModel tagged
 * "Cryptocurrencies", with one ToCryptoActivityRecordModel overload per message type. Each
 * overload takes the message's ToString() as the full Message, builds a space-separated Brief from
 * selected fields, sets a fixed OrderStatus for that stage of the order's life, and copies the
 * times, account and ids. Date is the calendar date of the market Time, not of ServerTime. Where a
 * Brief has an exchange slot, a null exchange or "ALL" is written as "SMART".
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Enums;
using DradaLix.Platform.Services;
using DradaLix.Platform.Models.ExecutionData;
using System;

namespace DradaLix.Platform.Crypto.Extensions
{
    public static class CryptoActivityRecordsCreationExtension
    {
        public static ActivityRecordModel ToCryptoActivityRecordModel(this NewCryptoOrder order)
        {
            var message = order.ToString();
            // {4:F6} and {5:F6} render price and stop price with exactly six decimals, so 1.5
            // becomes 1.500000, while shares use default formatting. TimeInForce comes before the
            // exchange here, whereas the sending and pending briefs put the exchange first.
            var brief = string.Format("{0} {1} {2} {3} {4:F6} {5:F6} {6} {7} {8} {9}",
                                      order.Symbol,
                                      order.Side,
                                      order.OrderType,
                                      order.Shares,
                                      order.Price,
                                      order.StopPrice,
                                      order.TimeInForce,
                                      null == order.Exchange || "ALL" == order.Exchange ? "SMART" : order.Exchange,
                                      order.ClientOrderId,
                                      order.AccountName);
            // OrderId comes from ClientOrderId at this stage. The pending, trade and later
            // overloads use TicketNo.ToString(), so records for this stage and for ticketed stages
            // carry different kinds of OrderId.
            var model = new ActivityRecordModel()
            {
                MarketType = "Cryptocurrencies",
                MarketTime = order.Time,
                ServerTime = order.ServerTime,
                Date = order.Time.Date,
                Status = OrderStatus.Processing,
                AccountName = order.AccountName,
                UserName = order.UserName,
                OrderId = order.ClientOrderId,
                Message = message,
                Brief = brief,
                ActivityOrderId = order.ActivityOrderId
            };
            return model;
        }

        public static ActivityRecordModel ToCryptoActivityRecordModel(this CryptoSending item)
        {
            var message = item.ToString();
            // Only the price gets six decimals here. The brief ends with both the client order id
            // and the ticket number, followed by the account.
            var brief = string.Format("{0} {1} {2} {3} {4:F6} {5} {6} {7} {8} {9}",
                                      item.Symbol,
                                      item.Side,
                                      item.OrderType,
                                      item.Shares,
                                      item.Price,
                                      null == item.Exchange || "ALL" == item.Exchange ? "SMART" : item.Exchange,
                                      item.TimeInForce,
                                      item.ClientOrderId,
                                      item.TicketNo,
                                      item.AccountName);
            // Status is Queued, and OrderId is still the client order id rather than the ticket
            // number.
            var model = new ActivityRecordModel()
            {
                MarketType = "Cryptocurrencies",
                MarketTime = item.Time,
                ServerTime = item.ServerTime,
                Date = item.Time.Date,
                Status = OrderStatus.Queued,
                AccountName = item.AccountName,
                UserName = item.UserName,
                OrderId = item.ClientOrderId,
                Message = message,
                Brief = brief,
                ActivityOrderId = item.ActivityOrderId
            };
            return model;
        }

        public static ActivityRecordModel ToCryptoActivityRecordModel(this CryptoPending item)
        {
            var message = item.ToString();
            // Uses PendShares rather than Shares, and puts the ticket number where the new-order
            // brief has the client order id.
            var brief = string.Format("{0} {1} {2} {3} {4:F6} {5:F6} {6} {7} {8} {9}",
                                      item.Symbol,
                                      item.Side,
                                      item.OrderType,
                                      item.PendShares,
                                      item.Price,
                                      item.StopPrice,
                                      null == item.Exchange || "ALL" == item.Exchange ? "SMART" : item.Exchange,
                                      item.TimeInForce,
                                      item.TicketNo,
                                      item.AccountName);
            // From this stage on, OrderId is the ticket number rendered as a string.
            var model = new ActivityRecordModel()
            {
                MarketType = "Cryptocurrencies",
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
            return model;
        }

        /// <summary>
        /// A remaining quantity whose absolute value is below this is treated as zero when choosing
        /// the trade status.
        /// </summary>
        private static readonly decimal Tolerance = 0.001M;
        public static ActivityRecordModel ToCryptoActivityRecordModel(this CryptoTrade item)
        {
            var message = item.ToString();
            // Reports the executed shares and price; this brief has no TimeInForce or stop price.
            var brief = string.Format("{0} {1} {2} {3} {4:F6} {5} {6} {7}",
                                      item.Symbol,
                                      item.Side,
                                      item.OrderType,
                                      item.ExecShares,
                                      item.ExecPrice,
                                      null == item.Exchange || "ALL" == item.Exchange ? "SMART" : item.Exchange,
                                      item.TicketNo,
                                      item.AccountName);
            // Worked status example: RemainShares 0.0004 or -0.0004 gives Executed, while 0.002
            // gives PartiallyExecuted. The comparison is strict, so exactly 0.001 counts as
            // partial.
            var model = new ActivityRecordModel()
            {
                MarketType = "Cryptocurrencies",
                MarketTime = item.Time,
                ServerTime = item.ServerTime,
                Date = item.Time.Date,
                Status = Math.Abs(item.RemainShares) < Tolerance ? OrderStatus.Executed : OrderStatus.PartiallyExecuted,
                AccountName = item.AccountName,
                UserName = item.UserName,
                OrderId = item.TicketNo.ToString(),
                Message = message,
                Brief = brief,
                ActivityOrderId = item.ActivityOrderId
            };
            return model;
        }
        public static ActivityRecordModel ToCryptoActivityRecordModel(this CryptoPosition item)
        {
            var message = item.ToString();
            var brief = string.Format("{0} {1} {2} {3:F6} {4} {5}",
                                      item.Symbol,
                                      item.Side,
                                      item.Shares,
                                      item.Price,
                                      item.TicketNo,
                                      item.AccountName);
            // UserName is not set, so the record keeps the model's default for it.
            var model = new ActivityRecordModel()
            {
                MarketType = "Cryptocurrencies",
                MarketTime = item.Time,
                ServerTime = item.ServerTime,
                Date = item.Time.Date,
                Status = OrderStatus.PositionUpdated,
                AccountName = item.AccountName,
                OrderId = item.TicketNo.ToString(),
                Message = message,
                Brief = brief,
                ActivityOrderId = item.ActivityOrderId
            };
            return model;
        }

        public static ActivityRecordModel ToCryptoActivityRecordModel(this CryptoReject item)
        {
            var message = item.ToString();
            // Brief holds the symbol, the reject reason and the rejected quantity, with no price
            // or side.
            var brief = string.Format("{0} {1} {2} {3} {4}",
                                      item.Symbol,
                                      item.RejectReason,
                                      item.RejectShares,
                                      item.TicketNo,
                                      item.AccountName);
            var model = new ActivityRecordModel()
            {
                MarketType = "Cryptocurrencies",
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
            return model;
        }

        public static ActivityRecordModel ToCryptoActivityRecordModel(this CryptoCancelReject item)
        {
            var message = item.ToString();
            // A cancel reject's brief has no symbol, only the reason, the ticket and the account.
            var brief = string.Format("{0} {1} {2}",
                                      item.RejectReason,
                                      item.TicketNo,
                                      item.AccountName);
            var model = new ActivityRecordModel()
            {
                MarketType = "Cryptocurrencies",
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
            return model;
        }

        public static ActivityRecordModel ToCryptoActivityRecordModel(this CryptoCancelling item)
        {
            var message = item.ToString();
            // Brief lists the client order id, the cancel request's ticket and the original
            // ticket. OrderId uses the original TicketNo, so it matches the OrderId of the
            // ticketed records for that order.
            var brief = string.Format("{0} {1} {2} {3}",
                                      item.ClientOrderId,
                                      item.CancelTicketNo,
                                      item.TicketNo,
                                      item.AccountName);
            var model = new ActivityRecordModel()
            {
                MarketType = "Cryptocurrencies",
                MarketTime = item.Time,
                ServerTime = item.ServerTime,
                Date = item.Time.Date,
                Status = OrderStatus.Canceling,
                AccountName = item.AccountName,
                UserName = item.UserName,
                OrderId = item.TicketNo.ToString(),
                Message = message,
                Brief = brief,
                ActivityOrderId = item.ActivityOrderId
            };
            return model;
        }

        public static ActivityRecordModel ToCryptoActivityRecordModel(this CryptoCanceled item)
        {
            var message = item.ToString();
            // Brief starts with the original ticket, then the cancel ticket, the reason, and the
            // canceled and remaining quantities.
            var brief = string.Format("{0} {1} {2} {3} {4} {5}",
                                      item.TicketNo,
                                      item.CancelTicketNo,
                                      item.CancelReason,
                                      item.CanceledShares,
                                      item.RemainShares,
                                      item.AccountName);
            var model = new ActivityRecordModel()
            {
                MarketType = "Cryptocurrencies",
                MarketTime = item.Time,
                ServerTime = item.ServerTime,
                Date = item.Time.Date,
                Status = OrderStatus.Canceled,
                AccountName = item.AccountName,
                UserName = item.UserName,
                OrderId = item.TicketNo.ToString(),
                Message = message,
                Brief = brief,
                ActivityOrderId = item.ActivityOrderId
            };
            return model;
        }

        public static ActivityRecordModel ToCryptoActivityRecordModel(this CancelCryptoOrder item)
        {
            var message = item.ToString();
            // Here the brief starts with the account name, unlike the other overloads, where the
            // account comes last.
            var brief = string.Format("{0} {1} {2}",
                                      item.AccountName,
                                      item.ClientOrderId,
                                      item.TicketNo);
            var model = new ActivityRecordModel()
            {
                MarketType = "Cryptocurrencies",
                MarketTime = item.Time,
                ServerTime = item.ServerTime,
                Date = item.Time.Date,
                Status = OrderStatus.CancelRequested,
                AccountName = item.AccountName,
                UserName = item.UserName,
                OrderId = item.TicketNo.ToString(),
                Message = message,
                Brief = brief,
                ActivityOrderId = item.ActivityOrderId
            };
            return model;
        }

        public static ActivityRecordModel ToCryptoActivityRecordModel(this CryptoAlert item)
        {
            // Alerts carry no order: UserName is empty, OrderId is the literal "0", Brief repeats
            // the whole Message, and ActivityOrderId is left unset.
            var model = new ActivityRecordModel()
            {
                MarketType = "Cryptocurrencies",
                MarketTime = item.Time,
                ServerTime = item.ServerTime,
                Date = item.Time.Date,
                Status = OrderStatus.Alert,
                AccountName = item.AccountName,
                UserName = String.Empty,
                OrderId = "0",
                Message = item.Message,
                Brief = item.Message
            };
            return model;
        }
        public static ActivityRecordModel ToCryptoActivityRecordModel(this CryptoOrderError item)
        {
            // Message and Brief get the same substitution: a null message or exactly "Invalid
            // Shares Count." becomes "Invalid Size Count.", and any other text passes through
            // unchanged. UserName is empty and ActivityOrderId is left unset.
            var model = new ActivityRecordModel()
            {
                MarketType = "Cryptocurrencies",
                MarketTime = item.Time,
                ServerTime = item.ServerTime,
                Date = item.Time.Date,
                Status = OrderStatus.Error,
                AccountName = item.AccountName,
                UserName = String.Empty,
                OrderId = item.ClientOrderId,
                Message = item.Message == null || item.Message == "Invalid Shares Count."? "Invalid Size Count." : item.Message,
                Brief = item.Message == null || item.Message == "Invalid Shares Count."? "Invalid Size Count." : item.Message
            };
            return model;
        }
    }
}
