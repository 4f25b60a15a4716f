using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Sent by an execution server to a client application to notify
    /// that equity order cancellation was rejected.
    /// </summary>
    [Export]
    [DradaLixPacket]
    public sealed class EquityCancelReject : EquityExecutionCancelMessage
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
        /// Gets or sets symbol.
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// gets or sets order side.
        /// </summary>
        public EquityOrderSide? Side { get; set; }

        /// <summary>
        /// Gets or sets order type.
        /// </summary>
        public EquityOrderType? OrderType { get; set; }

        /// <summary>
        /// Gets or sets TimeInForce.
        /// </summary>
        public EquityTimeInForce? TimeInForce { get; set; }

        /// <summary>
        /// Gets or sets price.
        /// </summary>
        public double? Price { get; set; }

        /// <summary>
        /// Gets or sets StopPrice.
        /// </summary>
        public double? StopPrice { get; set; }

        /// <summary>
        /// Gets or sets entry shares.
        /// </summary>
        public int? EntryShares { get; set; }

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
        public bool? IsHidden { get; set; }

        /// <summary>
        /// Gets or sets RejectReason.
        /// </summary>
        public string RejectReason { get; set; }

        /// <summary>
        /// Readable form for logs. Most order fields here are nullable. string.Format treats a null
        /// Nullable as an empty argument, so an absent Side prints as "Side: , " rather than a
        /// default enum name.
        /// </summary>
        public override string ToString()
        {
            // Unlike EquityCanceled, this class has no CanceledShares or RemainShares, and
            // EntryShares is printed together with Price and StopPrice. TransactionNo has no space
            // after its colon, for example "TransactionNo:7".
            return "EquityCancelReject:: " + "ClientOrderId: " + ClientOrderId + ", " + "OriginalClientOrderId: " + OriginalClientOrderId + ", " +
                   string.Format("{0}: {1}, {2}: {3}, {4}:{5}, ",
                                  "CancelTicketNo", CancelTicketNo, "TicketNo", TicketNo, "TransactionNo", TransactionNo) +

                   "UserName: " + UserName + ", " + "AccountName: " + AccountName + ", " + "Symbol: " + Symbol + ", " +
                   string.Format("{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}, ", "Side", Side, "OrderType", OrderType, "TimeInForce", TimeInForce, "IsHidden", IsHidden) +

                   string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ",
                                  "EntryShares", EntryShares, "Price", Price, "StopPrice", StopPrice) +
                   "Route: " + Route + ", " + "Method: " + Method + ", " + "RejectReason: " + RejectReason + ", " + 
                   string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
        }
    }
}
