/*
 * Turns each kind of equity order message into an ActivityRecordModel, the row used to record
 * order activity. The kinds are new order, sending, pending, trade, position, the replace steps,
 * rejects, cancels, alerts, errors and system notifications. Every overload fills the same shape:
 * MarketType "Stocks", market and server times, a Date cut from the market time, an OrderStatus
 * picked by message type (for trades, by remaining shares), account, order id, a full Message and
 * a short space-separated Brief. Most overloads take Message from the item's ToString, while
 * alerts and errors use their own Message text. The overloads share no state; only the
 * system-notification one reads the clock, through TimeManager.
 */
namespace DradaLix.Platform.Equity.Extensions
{
    using DradaLix.Framework.Messages;
    using DradaLix.Framework.Messages.ExecutionData;
    using DradaLix.Platform.Enums;
	using DradaLix.Platform.Models.ExecutionData;
	using DradaLix.Platform.Services;

	/// <summary>
	/// These are extension overloads, so C# picks one from the compile-time type of the argument,
	/// not its runtime type. A message held in a variable of a more general type binds only to an
	/// overload written for that type, if one exists.
	/// </summary>
	public static class ActivityRecordsCreationExtension
	{
        /// <summary>
        /// Record for an order just submitted by the user, with status SendingOrdering. No TicketNo
        /// is read here, so OrderId comes from ClientOrderId. The other order-stage overloads use
        /// TicketNo instead.
        /// </summary>
        public static ActivityRecordModel ToActivityRecordModel(this NewEquityOrder order)
        {
            var message = order.ToString();
            
            // Price and StopPrice use the "F" fixed-point format with the current culture's
            // default number of decimals, so 12.5 prints as "12.50" where that default is two. A
            // null Route, or the value "ALL", is shown as "SMART"; any other route is printed as
            // given. Time in force comes before the route here, unlike the Sending overload.
            var brief = string.Format("{0} {1} {2} {3} {4:F} {5:F} {6} {7} {8} {9}",
                                              order.Symbol,
                                              order.Side,
                                              order.OrderType,
                                              order.Shares,
                                              order.Price,
                                              order.StopPrice,
                                              order.TimeInForce,
                                              order.Route == null || order.Route == "ALL" ? "SMART" : order.Route,
                                              order.ClientOrderId,
                                              order.AccountName);

            // Date takes the date part of the message's market Time, not of ServerTime, so the
            // record falls on the market day even when server time is already past midnight.
            var activityRecords = new ActivityRecordModel
                               {
                                   MarketType = "Stocks",
                                   MarketTime = order.Time,
                                   ServerTime = order.ServerTime,
                                   Date = order.Time.Date,
                                   Status = OrderStatus.SendingOrdering,
                                   AccountName = order.AccountName,
                                   UserName = order.UserName,
                                   OrderId = order.ClientOrderId,
                                   Message = message,
                                   Brief = brief,
                                   ActivityOrderId = order.ActivityOrderId
                               };

            return activityRecords;
        }

        /// <summary>
        /// A system notification carries no times, account or order. Both times come from
        /// TimeManager at the moment of conversion, account and user are empty strings, and OrderId
        /// is the literal "0". ActivityOrderId is not set, so it keeps the model's default.
        /// </summary>
        public static ActivityRecordModel ToActivityRecordModel(this SystemNotification item)
        {
            // For example, Channel "Feed", Text "Lost link" and NotificationCode 7 give "From
            // Feed:Text = Lost link, ErrCode = 7". The same string is used as both Message and
            // Brief.
            var message = string.Format("From {0}:Text = {1}, ErrCode = {2}", item.Channel, item.Text, item.NotificationCode);

            var record = new ActivityRecordModel
                             {
                                 MarketType = "Stocks",
                                 MarketTime = TimeManager.MarketTime,
                                 ServerTime = TimeManager.ServerTime,
                                 Date = TimeManager.MarketTime.Date,
                                 Status = OrderStatus.NotificationReceived,
                                 AccountName = string.Empty,
                                 UserName = string.Empty,
                                 OrderId = "0",
                                 Message = message,
                                 Brief = message
                             };
            return record;
        }

        /// <summary>
        /// Record for an order being sent on, with status Sending. OrderId is still ClientOrderId,
        /// but the Brief also carries TicketNo, so the two ids can be matched up in the log.
        /// </summary>
        public static ActivityRecordModel ToActivityRecordModel(this EquitySending item)
        {
            var message = item.ToString();

            // Unlike the new-order Brief, Price is printed with its default ToString (no "F"), and
            // Route comes before TimeInForce. A null or "ALL" route still shows as "SMART".
            var brief = string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9}",
                                              item.Symbol,
                                              item.Side,
                                              item.OrderType,
                                              item.Shares,
                                              item.Price,
                                              item.Route == null || item.Route == "ALL" ? "SMART" : item.Route,
                                              item.TimeInForce,
                                              item.ClientOrderId,
                                              item.TicketNo,
                                              item.AccountName);
            var activityRecords = new ActivityRecordModel
                                      {
                                          MarketType = "Stocks",
                                          MarketTime = item.Time,
                                          ServerTime = item.ServerTime,
                                          Date = item.Time.Date,
                                          Status = OrderStatus.Sending,
                                          AccountName = item.AccountName,
                                          UserName = item.UserName,
                                          OrderId = item.ClientOrderId,
                                          Message = message,
                                          Brief = brief,
                                          ActivityOrderId = item.ActivityOrderId
                                      };

            return activityRecords;
        }

        /// <summary>
        /// Record for a pending order. Quantity is PendShares, not total shares, and OrderId
        /// switches to TicketNo.ToString(). From here on, the order-stage records are keyed by
        /// ticket number.
        /// </summary>
        public static ActivityRecordModel ToActivityRecordModel(this EquityPending item)
		{
            var message = item.ToString();

            // This Brief prints StopPrice before the route and TicketNo in place of ClientOrderId.
            // The route rule is the same as above: null or "ALL" becomes "SMART".
            var brief = string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9}",
                                              item.Symbol,
                                              item.Side,
                                              item.OrderType,
                                              item.PendShares,
                                              item.Price,
                                              item.StopPrice,
                                              item.Route == null || item.Route == "ALL" ? "SMART" : item.Route,
                                              item.TimeInForce,
                                              item.TicketNo,
                                              item.AccountName);

            var activityRecords = new ActivityRecordModel
                               {
                                   MarketType = "Stocks",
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
           return activityRecords;
		}


        /// <summary>
        /// Record for an execution. The Brief shows the executed quantity and price for this fill,
        /// not the order totals.
        /// </summary>
        public static ActivityRecordModel ToActivityRecordModel(this EquityTrade item)
        {
            var message = item.ToString();

            var brief = string.Format("{0} {1} {2} {3} {4} {5} {6} {7}",
                                              item.Symbol,
                                              item.Side,
                                              item.OrderType,
                                              item.ExecShares,
                                              item.ExecPrice,
                                              item.Route == null || item.Route == "ALL" ? "SMART" : item.Route,
                                              item.TicketNo,
                                              item.AccountName);

            // Status depends only on RemainShares. Exactly 0 gives ExecutedFully and any other
            // value gives ExecutedPartially. For example, a 100-share fill with RemainShares 0 is
            // full; with RemainShares 200 it is partial.
            var activityRecords = new ActivityRecordModel
            {
                MarketType = "Stocks",
                MarketTime = item.Time,
                ServerTime = item.ServerTime,
                Date = item.Time.Date,
                Status = item.RemainShares == 0 ? OrderStatus.ExecutedFully : OrderStatus.ExecutedPartially,
                AccountName = item.AccountName,
                UserName = item.UserName,
                OrderId = item.TicketNo.ToString(),
                Message = message,
                Brief = brief,
                ActivityOrderId = item.ActivityOrderId
            };
            return activityRecords;
        }


        /// <summary>
        /// Record for a position report, with status Position. UserName is not assigned, so it
        /// keeps the model's default value. Price uses the "F" format, as in the new-order Brief.
        /// </summary>
        public static ActivityRecordModel ToActivityRecordModel(this EquityPosition item)
        {
            var message = item.ToString();

            var brief = string.Format("{0} {1} {2} {3:F} {4} {5}",
                                              item.Symbol,
                                              item.Side,
                                              item.Shares,
                                              item.Price,
                                              item.TicketNo,
                                              item.AccountName);
            var activityRecords = new ActivityRecordModel
            {
                MarketType = "Stocks",
                MarketTime = item.Time,
                ServerTime = item.ServerTime,
                Date = item.Time.Date,
                Status = OrderStatus.Position,
                AccountName = item.AccountName,
                OrderId = item.TicketNo.ToString(),
                Message = message,
                Brief = brief,
                ActivityOrderId = item.ActivityOrderId
            };

            return activityRecords;
        }

        /// <summary>
        /// Record for a replace request, with status Replacing. The Brief shows the requested
        /// NewSize and NewPrice rather than the current order values. UserName is not assigned
        /// here.
        /// </summary>
        public static ActivityRecordModel ToActivityRecordModel(this EquityReplaceOrder item)
        {
            var message = item.ToString();

            var brief = string.Format("{0} {1} {2} {3} {4} {5}",
                                              item.Symbol,
                                              item.Side,
                                              item.NewSize,
                                              item.NewPrice,
                                              item.TicketNo,
                                              item.AccountName);
            var activityRecords = new ActivityRecordModel
            {
                MarketType = "Stocks",
                MarketTime = item.Time,
                ServerTime = item.ServerTime,
                Date = item.Time.Date,
                Status = OrderStatus.Replacing,
                AccountName = item.AccountName,
                OrderId = item.TicketNo.ToString(),
                Message = message,
                Brief = brief,
                ActivityOrderId = item.ActivityOrderId
            };

            return activityRecords;
        }

        /// <summary>
        /// Record for a refused replace, with status ReplaceRejected. The Brief shows EntryShares
        /// and Price from the reject message. UserName is not assigned.
        /// </summary>
        public static ActivityRecordModel ToActivityRecordModel(this EquityReplaceReject item)
        {
            var message = item.ToString();

            var brief = string.Format("{0} {1} {2} {3} {4} {5}",
                                              item.Symbol,
                                              item.Side,
                                              item.EntryShares,
                                              item.Price,
                                              item.TicketNo,
                                              item.AccountName);

            var activityRecords = new ActivityRecordModel
            {
                MarketType = "Stocks",
                MarketTime = item.Time,
                ServerTime = item.ServerTime,
                Date = item.Time.Date,
                Status = OrderStatus.ReplaceRejected,
                AccountName = item.AccountName,
                OrderId = item.TicketNo.ToString(),
                Message = message,
                Brief = brief,
                ActivityOrderId = item.ActivityOrderId
            };

            return activityRecords;
        }

        /// <summary>
        /// Record for a completed replace, with status Replaced. The Brief names the order by
        /// ClientOrderId, while OrderId is still TicketNo, so the Brief and the key use different
        /// ids.
        /// </summary>
        public static ActivityRecordModel ToActivityRecordModel(this EquityReplaced item)
        {
            var message = item.ToString();

            var brief = string.Format("{0} {1} {2} {3} {4} {5}",
                                              item.Symbol,
                                              item.Side,
                                              item.EntryShares,
                                              item.Price,
                                              item.ClientOrderId,
                                              item.AccountName);
            var activityRecords = new ActivityRecordModel
            {
                MarketType = "Stocks",
                MarketTime = item.Time,
                ServerTime = item.ServerTime,
                Date = item.Time.Date,
                Status = OrderStatus.Replaced,
                AccountName = item.AccountName,
                OrderId = item.TicketNo.ToString(),
                Message = message,
                Brief = brief,
                ActivityOrderId = item.ActivityOrderId
            };

            return activityRecords;
        }

        /// <summary>
        /// Record linking a replaced ticket to its new one, with status Replacement. OrderId is the
        /// old TicketNo, not ReplaceTicketNo, so the record sits with the existing order's history.
        /// </summary>
        public static ActivityRecordModel ToActivityRecordModel(this EquityReplacement item)
        {
            var message = item.ToString();

            // For example, ReplaceTicketNo 502, TicketNo 501 and account "ACC1" give "New ticket:
            // 502, old ticket: 501 ACC1".
            var brief = string.Format("New ticket: {0}, old ticket: {1} {2}",
                                              item.ReplaceTicketNo,
                                              item.TicketNo,
                                              item.AccountName);
            var activityRecords = new ActivityRecordModel
            {
                MarketType = "Stocks",
                MarketTime = item.Time,
                ServerTime = item.ServerTime,
                Date = item.Time.Date,
                Status = OrderStatus.Replacement,
                AccountName = item.AccountName,
                OrderId = item.TicketNo.ToString(),
                Message = message,
                Brief = brief,
                ActivityOrderId = item.ActivityOrderId
            };

            return activityRecords;
        }

        /// <summary>
        /// Record for an order reject, with status Rejected. The Brief shows the symbol, the reject
        /// reason and the rejected share count, then the ticket and account.
        /// </summary>
        public static ActivityRecordModel ToActivityRecordModel(this EquityReject item)
        {
            var message = item.ToString();

            var brief = string.Format("{0} {1} {2} {3} {4}",
                                              item.Symbol,
                                              item.RejectReason,
                                              item.RejectShares,
                                              item.TicketNo,
                                              item.AccountName);
            var activityRecords = new ActivityRecordModel
            {
                MarketType = "Stocks",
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

            return activityRecords;
        }

        /// <summary>
        /// Record for a refused cancel, with status CancelRejected. The Brief holds only the
        /// reason, ticket and account, with no symbol or quantities.
        /// </summary>
        public static ActivityRecordModel ToActivityRecordModel(this EquityCancelReject item)
        {
            var message = item.ToString();

            var brief = string.Format("{0} {1} {2}",
                                              item.RejectReason,
                                              item.TicketNo,
                                              item.AccountName);

            var activityRecords = new ActivityRecordModel
            {
                MarketType = "Stocks",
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

            return activityRecords;
        }

        /// <summary>
        /// Record for a cancel in progress, with status Cancelling. The Brief lists ClientOrderId,
        /// then CancelTicketNo, then TicketNo, so both the cancel request ticket and the order
        /// ticket are shown.
        /// </summary>
        public static ActivityRecordModel ToActivityRecordModel(this EquityCancelling item)
        {
            var message = item.ToString();

            var brief = string.Format("{0} {1} {2} {3}",
                                              item.ClientOrderId,
                                              item.CancelTicketNo,
                                              item.TicketNo,
                                              item.AccountName);

            var activityRecords = new ActivityRecordModel
            {
                MarketType = "Stocks",
                MarketTime = item.Time,
                ServerTime = item.ServerTime,
                Date = item.Time.Date,
                Status = OrderStatus.Cancelling,
                AccountName = item.AccountName,
                UserName = item.UserName,
                OrderId = item.TicketNo.ToString(),
                Message = message,
                Brief = brief,
                ActivityOrderId = item.ActivityOrderId
            };
            return activityRecords;
        }

        /// <summary>
        /// Record for a finished cancel, with status Canceled. The Brief starts with the ticket
        /// numbers, then the reason, the canceled and remaining shares, and the account.
        /// </summary>
        public static ActivityRecordModel ToActivityRecordModel(this EquityCanceled item)
        {
            var message = item.ToString();

            var brief = string.Format("{0} {1} {2} {3} {4} {5}",
                                              item.TicketNo,
                                              item.CancelTicketNo,
                                              item.CancelReason,
                                              item.CanceledShares,
                                              item.RemainShares,
                                              item.AccountName);

            var activityRecords = new ActivityRecordModel
            {
                MarketType = "Stocks",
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

            return activityRecords;
        }

        /// <summary>
        /// Record for the user's own cancel request, with status UserCanceled. Its Brief starts
        /// with AccountName, unlike the other Briefs, which end with it.
        /// </summary>
        public static ActivityRecordModel ToActivityRecordModel(this CancelEquityOrder item)
        {
            var message = item.ToString();

            var brief = string.Format("{0} {1} {2}",
                                              item.AccountName,
                                              item.ClientOrderId,
                                              item.TicketNo);

            var activityRecords = new ActivityRecordModel
                               {
                                   MarketType = "Stocks",
                                   MarketTime = item.Time,
                                   ServerTime = item.ServerTime,
                                   Date = item.Time.Date,
                                   Status = OrderStatus.UserCanceled,
                                   AccountName = item.AccountName,
                                   UserName = item.UserName,
                                   OrderId = item.TicketNo.ToString(),
                                   Message = message,
                                   Brief = brief,
                                   ActivityOrderId = item.ActivityOrderId
                               };

            return activityRecords;
        }

        /// <summary>
        /// Alerts do not use ToString: item.Message becomes both Message and Brief. OrderId is the
        /// literal "0", UserName is empty, and ActivityOrderId keeps the model's default.
        /// </summary>
        public static ActivityRecordModel ToActivityRecordModel(this EquityAlert item)
		{
            var activityRecords = new ActivityRecordModel
                               {
                                   MarketType = "Stocks",
                                   MarketTime = item.Time,
                                   ServerTime = item.ServerTime,
                                   Date = item.Time.Date,
                                   Status = OrderStatus.Notification,
                                   AccountName = item.AccountName,
                                   UserName = string.Empty,
                                   OrderId = "0",
                                   Message = item.Message,
                                   Brief = item.Message
                               };
            return activityRecords;
		}

		/// <summary>
		/// Order errors use ClientOrderId as OrderId, since the order may have no ticket.
		/// CreateOrderError in this namespace fills ClientOrderId, the times and Message, but not
		/// AccountName, so errors built by it carry the default AccountName.
		/// </summary>
		public static ActivityRecordModel ToActivityRecordModel(this EquityOrderError item)
        {
            // Message and Brief apply the same rule. A null message, or exactly "Invalid Shares
            // Count.", becomes "Invalid Size Count.". Any other text is passed through unchanged,
            // so "Invalid Shares Count" without the full stop is left as it is.
            var activityRecords = new ActivityRecordModel
                               {
                                   MarketType = "Stocks",
                                   MarketTime = item.Time,
                                   ServerTime = item.ServerTime,
                                   Date = item.Time.Date,
                                   Status = OrderStatus.OrderError,
                                   AccountName = item.AccountName,
                                   UserName = string.Empty,
                                   OrderId = item.ClientOrderId,
                                   Message = item.Message == null || item.Message == "Invalid Shares Count."? "Invalid Size Count." : item.Message,
                                   Brief = item.Message == null || item.Message == "Invalid Shares Count."? "Invalid Size Count." : item.Message
                               };
            return activityRecords;
        }
    }
}
