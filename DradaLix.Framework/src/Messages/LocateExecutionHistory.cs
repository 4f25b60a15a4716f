/*
 * Carries execution history between request and response messages. EquityExecutionHistoryRequest
 * names accounts and a request type, and EquityExecutionHistoryResponse returns an
 * EquityExecutionHistory that keeps each kind of equity, commodity, delivery and locate message in
 * its own list. Both messages carry the request type and pass a request id to MessageWithId.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    public class EquityExecutionHistory
    {
        /// <summary>
        /// Every list starts empty, so a new history can be filled with Add or read with no null
        /// check, unless a setter later assigns null.
        /// </summary>
        public List<EquityAlert> Alerts { get; set; } = new List<EquityAlert>();

        public List<EquityCanceled> Canceleds { get; set; } = new List<EquityCanceled>();

        public List<EquityCancelling> Cancellings { get; set; } = new List<EquityCancelling>();

        public List<CancelEquityOrder> CancelOrders { get; set; } = new List<CancelEquityOrder>();

        public List<EquityCancelReject> CancelRejects { get; set; } = new List<EquityCancelReject>();

        public List<EquityOrderError> OrderErrors { get; set; } = new List<EquityOrderError>();

        public List<NewEquityOrder> Orders { get; set; } = new List<NewEquityOrder>();

        public List<EquityPending> Pendings { get; set; } = new List<EquityPending>();

        public List<EquityReject> Rejects { get; set; } = new List<EquityReject>();

        public List<EquitySending> Sendings { get; set; } = new List<EquitySending>();

        public List<EquityTrade> Trades { get; set; } = new List<EquityTrade>();
        /// <summary>
        /// PositionUpdates and CurrentPositionStates share the EquityPosition type, as do the two
        /// commodity position lists; entries are told apart only by the list they are placed in.
        /// </summary>
        public List<EquityPosition> PositionUpdates { get; set; } = new List<EquityPosition>();
        public List<CommodityPosition> CommodityPositionUpdates { get; set; } = new List<CommodityPosition>();
        public List<EquityPosition> CurrentPositionStates { get; set; } = new List<EquityPosition>();
        public List<CommodityPosition> CurrentCommodityPositionStates { get; set; } = new List<CommodityPosition>();
        public List<CommodityTrade> CommodityTrades { get; set; } = new List<CommodityTrade>();

        public List<EquityDeliveryOrder> DeliveryOrders { get; set; } = new List<EquityDeliveryOrder>();

        public List<EquityDeliverySending> DeliverySendings { get; set; } = new List<EquityDeliverySending>();

        public List<EquityDeliveryReject> DeliveryRejects { get; set; } = new List<EquityDeliveryReject>();

        public List<EquityDeliveryConfirmation> DeliveryConfirmations { get; set; } = new List<EquityDeliveryConfirmation>();

        public List<LocateOrder> LocateOrders { get; set; } = new List<LocateOrder>();

    }

    [Export]
    [DradaLixPacket]
    public sealed class EquityExecutionHistoryRequest : MessageWithId
    {
        /// <summary>
        /// The parameterless constructor passes 0 as the id to MessageWithId.
        /// </summary>
        public EquityExecutionHistoryRequest() : base(default(int))
        {
        }

        public EquityExecutionHistoryRequest(int requestId) : base(requestId)
        {
        }

        public List<string> AccountNames { get; set; }
        public EquityExecutionHistoryRequestType ExecutionHistoryRequestType { get; set; }
    }

    [Export]
    [DradaLixPacket]
    public sealed class EquityExecutionHistoryResponse : MessageWithId
    {
        public EquityExecutionHistoryResponse() : base(default(int))
        {
        }

        /// <summary>
        /// Only this constructor creates ExecutionHistory; an instance made with the parameterless
        /// constructor keeps it null until it is set.
        /// </summary>
        public EquityExecutionHistoryResponse(int requestId)
            : base(requestId)
        {
            ExecutionHistory = new EquityExecutionHistory();
        }

        public EquityExecutionHistory ExecutionHistory { get; set; }
        public EquityExecutionHistoryRequestType ExecutionHistoryRequestType { get; set; }
    }

}
