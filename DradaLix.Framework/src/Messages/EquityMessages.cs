/*
 * Declares equity and locate message classes: property bags for orders, deliveries, rejects,
 * pendings, sendings, trades, positions and locates. Those marked [Export] are exported as parts
 * through System.Composition and also carry [DradaLixPacket]. A chain of base types adds shared
 * fields step by step. EquityTradingData adds broker and ticket fields to EquityExecutionData,
 * UserExecutionData adds UserName, and the abstract cancel and delivery bases add a long ticket
 * number plus a Guid transaction number. Several types override ToString to build a one-line
 * comma-separated summary, while the two locate order types list every public property through
 * reflection. Apart from their properties, the only state any type keeps is the cached reflection
 * array in those locate types.
 */
using System;
using System.Composition;
using System.Reflection;
using System.Text;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{

    /// <summary>
    /// Declares its own DeliveryTicketNo and TransactionNo because it derives from BaseEquityOrder,
    /// not from EquityExecutionDeliveryMessage, which declares the same two properties.
    /// </summary>
    [Export]
    [DradaLixPacket]
    public class EquityDeliveryOrder : BaseEquityOrder
    {
        public long DeliveryTicketNo { get; set; }
        public Guid TransactionNo { get; set; }

        public override string ToString()
        {
            // Builds one comma-separated line from its own fields and inherited ones such as
            // ClientOrderId, UserName, AccountName, TicketNo, Time and ServerTime. With TicketNo 5
            // and DeliveryTicketNo 7 the middle reads "TicketNo: 5, DeliveryTicketNo: 7,
            // TransactionNo:" followed by the Guid with no space. A null string prints as nothing,
            // since concatenation and string.Format both treat null as empty.
            return "EquityDeliveryOrder:: ClientOrderId: " + ClientOrderId + ", " +
                   string.Format("{0}: {1}, {2}: {3}, {4}:{5}, ", "TicketNo", TicketNo, "DeliveryTicketNo",
                                 DeliveryTicketNo, "TransactionNo", TransactionNo) +
                   "UserName: " + UserName + ", AccountName: " + AccountName + ", " +
                   string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
        }

    }

    /// <summary>
    /// Delivery reject: the delivery ticket and Guid come from EquityExecutionDeliveryMessage,
    /// TicketNo and UserName from the bases above it, and only the reason is added here.
    /// </summary>
    [Export]
    [DradaLixPacket]
    public class EquityDeliveryReject : EquityExecutionDeliveryMessage
    {
        public string RejectReason { get; set; }

        public override string ToString()
        {
            // Same layout as EquityDeliveryOrder's summary but without ClientOrderId, and with
            // RejectReason placed after AccountName.
            return string.Format("{0}:: {1}: {2}, {3}: {4}, {5}:{6}, ", "EquityDeliveryReject", "TicketNo", TicketNo,
                                 "DeliveryTicketNo", DeliveryTicketNo, "TransactionNo", TransactionNo) +
                   "UserName: " + UserName + ", AccountName: " + AccountName + ", RejectReason: " + RejectReason +
                   ", " +
                   string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
        }
    }

    [Export]
    [DradaLixPacket]
    public class EquityDeliverySending : EquityExecutionDeliveryMessage
    {
        /// <summary>
        /// Of the delivery messages deriving from EquityExecutionDeliveryMessage, only this one
        /// adds a ClientOrderId, which its summary prints first.
        /// </summary>
        public string ClientOrderId { get; set; }

        public override string ToString()
        {
            return "EquityDeliverySending:: ClientOrderId: " + ClientOrderId + ", " +
                   string.Format("{0}: {1}, {2}: {3}, {4}:{5}, ", "TicketNo", TicketNo, "DeliveryTicketNo",
                                 DeliveryTicketNo, "TransactionNo", TransactionNo) +
                   "UserName: " + UserName + ", AccountName: " + AccountName + ", " +
                   string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
        }
    }

    /// <summary>
    /// Abstract base pairing a cancel ticket number with a Guid transaction number; it adds nothing
    /// else to UserExecutionData.
    /// </summary>
    public abstract class EquityExecutionCancelMessage : UserExecutionData
    {
        public long CancelTicketNo { get; set; }
        public Guid TransactionNo { get; set; }
    }

    /// <summary>
    /// Abstract base of EquityDeliveryReject and EquityDeliverySending, adding the delivery ticket
    /// number and Guid transaction number.
    /// </summary>
    public abstract class EquityExecutionDeliveryMessage : UserExecutionData
    {
        public long DeliveryTicketNo { get; set; }
        public Guid TransactionNo { get; set; }
    }

    /// <summary>
    /// Every value-typed field here is nullable, so an unset field stays null instead of taking 0,
    /// false or the enum's zero value. It derives from EquityExecutionData directly, so it declares
    /// its own UserName.
    /// </summary>
    [Export]
    [DradaLixPacket]
    public class EquityOrderError : EquityExecutionData
    {
        public string ClientOrderId { get; set; }

        public string UserName { get; set; }

        public string Symbol { get; set; }

        public EquityOrderSide? Side { get; set; }

        public EquityOrderType? OrderType { get; set; }

        public EquityTimeInForce? TimeInForce { get; set; }

        public double? Price { get; set; }

        public double? StopPrice { get; set; }

        public int? Shares { get; set; }

        public string Route { get; set; }

        public string Method { get; set; }
        public bool? IsHidden { get; set; }

        public string Message { get; set; }

        public override string ToString()
        {
            // A null nullable value formats as empty text, so an unset Side shows as "Side: , " in
            // the summary.
            return "EquityOrderError:: ClientOrderId: " + ClientOrderId + ", UserName: " + UserName +
                   ", AccountName: " + AccountName + ", " +
                   string.Format("{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}, {8}: {9}, ", "Symbol", Symbol, "Side", Side,
                                 "OrderType", OrderType, "TimeInForce", TimeInForce, "IsHidden", IsHidden) +
                   string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "Shares", Shares, "Price", Price, "StopPrice",
                                 StopPrice) +
                   "Route: " + Route + ", Route: " + Route + ", Message: " + Message + ", " +
                   string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
        }
    }

    /// <summary>
    /// Pending order state with two separate share counts, EntryShares and PendShares, and
    /// OrigClientOrderId beside ClientOrderId. Unlike EquityOrderError, its numeric, bool and enum
    /// fields are non-nullable and default to 0, false or the enum's zero value.
    /// </summary>
    [Export]
    [DradaLixPacket]
    public class EquityPending : UserExecutionData
    {
        public string ClientOrderId { get; set; }

        public string OrigClientOrderId { get; set; }

        public Guid TransactionNo { get; set; }

        public string Symbol { get; set; }

        public EquityOrderSide Side { get; set; }

        public EquityOrderType OrderType { get; set; }

        public EquityTimeInForce TimeInForce { get; set; }

        public double Price { get; set; }

        public double StopPrice { get; set; }

        public int EntryShares { get; set; }

        public int PendShares { get; set; }

        public string Route { get; set; }

        public string Method { get; set; }

        public bool IsReplaced { get; set; }

        public bool IsHidden { get; set; }
    }

    /// <summary>
    /// Adds only Close and ContainsGtcOrders to the BaseEquityPosition fields.
    /// </summary>
    [Export]
    [DradaLixPacket]
    public class EquityPosition : BaseEquityPosition
    {
        public double Close { get; set; }
        public bool ContainsGtcOrders { get; set; }
    }


    [Export]
    [DradaLixPacket]
    public class EquityPositionOpenUpdate : BaseEquityPositionOpenUpdate
    {
        /// <summary>
        /// Symbol is the only member added here; AccountName, OpenUpdateReason, LastPrice, Open,
        /// Time and ServerTime used in the summary are inherited.
        /// </summary>
        public string Symbol { get; set; }

        public override string ToString()
        {
            return "EquityPositionOpenUpdate:: AccountName: " + AccountName + ", Symbol: " + Symbol + ", " +
                   string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "OpenUpdateReason", OpenUpdateReason, "LastPrice",
                                 LastPrice, "Open", Open) +
                   string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
        }
    }

    /// <summary>
    /// Sealed reject message carrying both EntryShares and RejectShares, plus its own RejectNo next
    /// to the inherited TicketNo.
    /// </summary>
    [Export]
    [DradaLixPacket]
    public sealed class EquityReject : UserExecutionData
    {
        public string ClientOrderId { get; set; }

        public long RejectNo { get; set; }

        public Guid TransactionNo { get; set; }

        public string Symbol { get; set; }

        public EquityOrderSide Side { get; set; }

        public EquityOrderType OrderType { get; set; }

        public EquityTimeInForce TimeInForce { get; set; }

        public double Price { get; set; }

        public double StopPrice { get; set; }

        public int EntryShares { get; set; }

        public int RejectShares { get; set; }

        public string Route { get; set; }

        public string Method { get; set; }

        public string RejectReason { get; set; }

        public override string ToString()
        {
            // Prints RejectNo before TicketNo and the Guid, then user, symbol, order terms, both
            // share counts and both prices. For example, RejectNo 3 and TicketNo 9 give "RejectNo:
            // 3, TicketNo: 9, TransactionNo:" plus the Guid.
            return "EquityReject:: ClientOrderId: " + ClientOrderId + ", " +
                   string.Format("{0}: {1}, {2}: {3}, {4}:{5}, ", "RejectNo", RejectNo, "TicketNo", TicketNo,
                                 "TransactionNo", TransactionNo) +
                   "UserName: " + UserName + ", AccountName: " + AccountName + ", Symbol: " + Symbol + ", " +
                   string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "Side", Side, "OrderType", OrderType,
                                 "TimeInForce", TimeInForce) +
                   string.Format("{0}: {1}, {2}: {3}, ", "EntryShares", EntryShares, "RejectShares", RejectShares) +
                   string.Format("{0}: {1}, {2}: {3}, ", "Price", Price, "StopPrice", StopPrice) +
                   "Route: " + Route + ", Route: " + Route + ", RejectReason: " + RejectReason + ", " +
                   string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
        }
    }

    /// <summary>
    /// Carries the order terms NewEquityOrder declares, plus ClientOrderId and the Guid transaction
    /// number, with no ToString override.
    /// </summary>
    [Export]
    [DradaLixPacket]
    public class EquitySending : UserExecutionData
    {
        public string ClientOrderId { get; set; }

        public Guid TransactionNo { get; set; }

        public string Symbol { get; set; }

        public EquityOrderSide Side { get; set; }

        public EquityOrderType OrderType { get; set; }

        public EquityTimeInForce TimeInForce { get; set; }

        public double Price { get; set; }

        public double StopPrice { get; set; }

        public int Shares { get; set; }

        public string Method { get; set; }

        public string Route { get; set; }
        public bool IsHidden { get; set; }
    }

    [Export]
    [DradaLixPacket]
    public sealed class EquityTrade : BaseEquityTrade
    {
        /// <summary>
        /// Starts as "0", so a trade whose flag is never set still prints "LiqFlag: 0" in ToString.
        /// </summary>
        public string LiqFlag { get; set; } = "0";
        public string ClientOrderId { get; set; }

        public Guid TransactionNo { get; set; }

        public long MatchNo { get; set; }
        public double Pnl { get; set; }

        public override string ToString()
        {
            // Symbol, Side, OrderType, TimeInForce, the three share counts and both prices are not
            // declared here and so are inherited. MatchNo is printed after TicketNo, while Pnl is
            // not printed at all.
            return string.Format("{0}:: {1}: {2}, {3}: {4}, {5}: {6}, {7}:{8}, ", "EquityTrade", "ClientOrderId",
                                 ClientOrderId, "TicketNo", TicketNo, "MatchNo", MatchNo, "TransactionNo",
                                 TransactionNo) +
                   "UserName: " + UserName + ", AccountName: " + AccountName + ", Symbol: " + Symbol + ", " +
                   string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "Side", Side, "OrderType", OrderType,
                                 "TimeInForce", TimeInForce) +
                   string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "EntryShares", EntryShares, "ExecShares",
                                 ExecShares, "RemainShares", RemainShares) +
                   string.Format("{0}: {1}, {2}: {3}, ", "EntryPrice", EntryPrice, "ExecPrice", ExecPrice) +
                   "Route: " + Route + ", Route: " + Route + ", LiqFlag: " + LiqFlag + ", " +
                   string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
        }
    }

    /// <summary>
    /// Middle of the inheritance chain: adds broker account and info, the numeric TicketNo, its
    /// string form and ActivityOrderId to EquityExecutionData, and every UserExecutionData message
    /// inherits them.
    /// </summary>
    public class EquityTradingData : EquityExecutionData
    {
        #region Fields

        /// <summary>
        /// Holds the string assigned to TicketNoString; it is read back only while TicketNo is 0.
        /// </summary>
        private string _ticketNoString;

        #endregion

        public string BrokerAccountName { get; set; }

        public string BrokerInfo { get; set; }

        public long TicketNo { get; set; }

        public string TicketNoString
        {
            // A nonzero TicketNo wins: TicketNo 42 reads as "42" whatever string was set, while
            // TicketNo 0 returns the stored string, or null if none was set.
            get { return TicketNo != 0 ? TicketNo.ToString() : _ticketNoString; }
            set { _ticketNoString = value; }
        }

        public int ActivityOrderId { get; set; }
    }

    [Export]
    [DradaLixPacket]
    public class LocateConfirmationRequest : LocateRequest
    {
        public string TransactionNo { get; set; }

        public int OrderedShares { get; set; }

        public LocateOrderType OrderType { get; set; }

        public double Price { get; set; }

        public LocateTimeInForce TimeInForce { get; set; }
    }

    /// <summary>
    /// Unlike the hand-built one-line summaries above, its ToString is generated by reflection over
    /// every public property, inherited ones included.
    /// </summary>
    [Export]
    [DradaLixPacket]
    public class LocateOrder : EquityExecutionData
    {
        /// <summary>
        /// Per-instance cache of GetType().GetProperties(), filled on the first ToString call and
        /// reused after that.
        /// </summary>
        private PropertyInfo[] _propertyInfos;
        public string ExecutionId { get; set; }

        public string ClientLocateId { get; set; }

        public Guid TransactionNo { get; set; }

        public string UserName { get; set; }

        public string Symbol { get; set; }

        public int QuoteRequestedShares { get; set; }

        public int OfferShares { get; set; }

        public int OrderRequestedShares { get; set; }

        public int ExecutedShares { get; set; }

        public double ExecPrice { get; set; }

        public double Price { get; set; }

        public double OfferPrice { get; set; }

        public LocateStatus LocateStatus { get; set; }

        public LocateOfferSize Inventory { get; set; }

        public LocateOrderType LocateOrderType { get; set; }

        public LocateOrderSide Side { get; set; }

        public string RejectReason { get; set; }

        public LocateTimeInForce TimeInForce { get; set; }

        public DateTime TransactionTime { get; set; }
        public override string ToString()
        {
            if (_propertyInfos == null)
                _propertyInfos = GetType().GetProperties();
            var builder = new StringBuilder();
            foreach (var info in _propertyInfos)
            {
                // Null values are shown as "(null)", so a missing field is still listed by name.
                var obj = info.GetValue(this, null) ?? "(null)";
                // Each entry is the property name and value, then "\n" and the line break
                // AppendLine adds. Entries follow the order GetProperties returns, which .NET does
                // not guarantee.
                builder.AppendLine(info.Name + ": " + obj.ToString() + "\n");
            }

            return builder.ToString();
        }
    }

    /// <summary>
    /// Mirror of LocateOrder with every value-typed field nullable, so an unset field prints as
    /// "(null)" in the reflected ToString rather than as 0, a zero enum or a default date.
    /// </summary>
    [Export]
    [DradaLixPacket]
    public class LocateOrderError : EquityExecutionData
    {
        private PropertyInfo[] _propertyInfos;
        public string ExecutionId { get; set; }

        public string ClientLocateId { get; set; }

        public Guid? TransactionNo { get; set; }

        public string UserName { get; set; }

        public string Symbol { get; set; }

        public int? QuoteRequestedShares { get; set; }

        public int? OfferShares { get; set; }

        public int? OrderRequestedShares { get; set; }

        public int? ExecutedShares { get; set; }

        public double? ExecPrice { get; set; }

        public double? Price { get; set; }

        public double? OfferPrice { get; set; }

        public LocateStatus? LocateStatus { get; set; }

        public LocateOfferSize? Inventory { get; set; }

        public LocateOrderType? LocateOrderType { get; set; }

        public LocateOrderSide? Side { get; set; }

        public string RejectReason { get; set; }

        public LocateTimeInForce? TimeInForce { get; set; }

        public DateTime? TransactionTime { get; set; }
        public override string ToString()
        {
            if (_propertyInfos == null)
                _propertyInfos = GetType().GetProperties();
            var builder = new StringBuilder();
            foreach (var info in _propertyInfos)
            {
                var obj = info.GetValue(this, null) ?? "(null)";
                builder.AppendLine(info.Name + ": " + obj.ToString() + "\n");
            }

            return builder.ToString();
        }
    }

    [Export]
    [DradaLixPacket]
    public class LocateQuoteRequest : LocateRequest
    {
        public int RequestedShares { get; set; }
    }

    /// <summary>
    /// Shared base of LocateQuoteRequest and LocateConfirmationRequest, carrying user, client
    /// locate id and symbol. LocateConfirmationRequest adds a string TransactionNo, not the Guid
    /// used by LocateOrder.
    /// </summary>
    public class LocateRequest : EquityExecutionData
    {
        public string UserName { get; set; }

        public string ClientLocateId { get; set; }

        public string Symbol { get; set; }
    }

    /// <summary>
    /// Sealed new-order message carrying symbol, side, type, time in force, both prices, share
    /// count, route, method and hidden flag.
    /// </summary>
    [Export]
    [DradaLixPacket]
    public sealed class NewEquityOrder : BaseEquityOrder
    {
        public string Symbol { get; set; }

        public EquityOrderSide Side { get; set; }

        public EquityOrderType OrderType { get; set; }

        public EquityTimeInForce TimeInForce { get; set; }

        public double Price { get; set; }

        public double StopPrice { get; set; }

        public int Shares { get; set; }

        public string Route { get; set; }

        public string Method { get; set; }

        public bool IsHidden { get; set; }
    }

    /// <summary>
    /// Adds UserName to EquityTradingData; EquityReject, EquitySending, EquityPending and the
    /// cancel and delivery bases derive from it.
    /// </summary>
    public abstract class UserExecutionData : EquityTradingData
    {
        public string UserName { get; set; }
    }
}
