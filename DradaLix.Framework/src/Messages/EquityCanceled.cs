using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Sent by an execution server to a client application to notify
    /// about canceled equity order.
    /// </summary>
    [Export]
    [DradaLixPacket]
    public sealed class EquityCanceled : EquityExecutionCancelMessage
    {
        /// <summary>
        /// Gets or sets client order id.
        /// </summary>
        public string ClientOrderId { get; set; }

        /// <summary>
        /// Gets or sets original client order id.
        /// </summary>
        public string OriginalClientOrderId { get; set; }

        /// <summary>
        /// Gets or sets match number.
        /// </summary>
        public long MatchNo { get; set; }

        /// <summary>
        /// Gets or sets Symbol
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// Gets or sets Side.
        /// </summary>
        public EquityOrderSide Side { get; set; }

        /// <summary>
        /// Gets or sets OrderType.
        /// </summary>
        public EquityOrderType OrderType { get; set; }

        /// <summary>
        /// Gets or sets TimeInForce.
        /// </summary>
        public EquityTimeInForce TimeInForce { get; set; }

        /// <summary>
        /// Gets or sets Price.
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        /// Gets or sets StopPrice.
        /// </summary>
        public double StopPrice { get; set; }

        /// <summary>
        /// Gets or sets EntryShares.
        /// </summary>
        public int EntryShares { get; set; }

        /// <summary>
        /// Gets or sets CanceledShares.
        /// </summary>
        public int CanceledShares { get; set; }

        /// <summary>
        /// Gets or sets RemainShares.
        /// </summary>
        public int RemainShares { get; set; }

        /// <summary>
        /// Gets or sets route.
        /// </summary>
        public string Route { get; set; }

        /// <summary>
        /// Gets or sets method.
        /// </summary>
        public string Method { get; set; }

        /// <summary>
        /// Gets or sets IsHidden.
        /// </summary>
        public bool IsHidden { get; set; }

        /// <summary>
        /// Gets or sets the reason of order cancellation 
        /// </summary>
        public string CancelReason { get; set; }

        /// <summary>
        /// Readable form for logs. It lists identifiers, user and symbol, order details, share
        /// counts, prices, routing and times, in that order. CancelTicketNo, TicketNo,
        /// TransactionNo and UserName are inherited.
        /// </summary>
        public override string ToString()
        {
            // Null strings print as empty text. TransactionNo has no space after its colon, for
            // example "TransactionNo:42". Price and StopPrice follow the current culture, so 12.5
            // can print as "12,5". Enums print by name.
            return "EquityCanceled:: " + "ClientOrderId: " + ClientOrderId + ", " + "OriginalClientOrderId: " + OriginalClientOrderId + ", " +
                   string.Format("{0}: {1}, {2}: {3}, {4}: {5}, {6}:{7}, ", 
                                  "CancelTicketNo", CancelTicketNo, "TicketNo", TicketNo, "MatchNo", MatchNo, "TransactionNo", TransactionNo) +

                   "UserName: " + UserName + ", " + "AccountName: " + AccountName + ", " + "Symbol: " + Symbol + ", " +
                   string.Format("{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}, ", "Side", Side, "OrderType", OrderType, "TimeInForce", TimeInForce, "IsHidden", IsHidden) +

                   string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", 
                                  "EntryShares", EntryShares, "CanceledShares", CanceledShares, "RemainShares", RemainShares) + 
                   string.Format("{0}: {1}, {2}: {3}, ", "Price", Price, "StopPrice", StopPrice) +
                   "Route: " + Route + ", " + "Method: " + Method + ", " + "CancelReason: " + CancelReason + ", " + 
                   string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
        }
    }
}
