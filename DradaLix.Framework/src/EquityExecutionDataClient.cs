/*
 * Sends equity order and execution-related requests over channel 3, and exposes replies through
 * one EquityExecutionDataListener created in the constructor. The four order methods stamp the
 * current user's name onto the message before sending, overwriting any value the caller set. The
 * seven request methods pass their message to ClientSend unchanged. The listener is available both
 * as Events and through GetDataListeners.
 */
using DradaLix.Framework.DataListeners;
using DradaLix.Framework.Messages;
using DradaLix.Framework.Messages.ExecutionData;
using DradaLix.NetworkCommunication.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;
using System.Collections.Generic;
using System.Composition;

namespace DradaLix.Framework
{
    [Export]
    [DradaLixDataAccessName("ExecutionData", "EquityMarket")]
    public class EquityExecutionDataClient : BaseDataClient
    {
        public EquityExecutionDataListener Events { get; }

        /// <summary>
        /// Each client overrides Channel with its own number. Market data uses 2, this client uses
        /// 3 and historical data uses 4.
        /// </summary>
        public override byte Channel { get; } = 3;

        public EquityExecutionDataClient(DeviceType deviceType, ITransportFactory transportFactory) : base(deviceType, transportFactory)
        {
            Events = new EquityExecutionDataListener();
        }

        /// <summary>
        /// This method is virtual, like CancelOrder, so a subclass can intercept order placement.
        /// The other send methods cannot be overridden.
        /// </summary>
        public virtual void PlaceOrder(NewEquityOrder newEquityOrder)
        {
            // Overwrites whatever UserName the caller put on the order. The sent order therefore
            // carries the name held in CurrentUserCredentials at the time of the call.
            newEquityOrder.UserName = CurrentUserCredentials.UserName;
            ClientSend(newEquityOrder);
        }

        public virtual void CancelOrder(CancelEquityOrder cancelEquityOrder)
        {
            cancelEquityOrder.UserName = CurrentUserCredentials.UserName;
            ClientSend(cancelEquityOrder);
        }

        public void PlaceDeliveryOrder(EquityDeliveryOrder equityDeliveryOrder)
        {
            equityDeliveryOrder.UserName = CurrentUserCredentials.UserName;
            ClientSend(equityDeliveryOrder);
        }

        public void PlaceReplaceOrder(EquityReplaceOrder equityReplacment)
        {
            equityReplacment.UserName = CurrentUserCredentials.UserName;
            ClientSend(equityReplacment);
        }

        public void  SendExecutionHistoryRequest(EquityExecutionHistoryRequest request)
        {
            ClientSend(request);
        }

        public void SendSupportedRoutesRequest(SupportedRoutesRequest request)
        {
            ClientSend(request);
        }

        public void SendPositionInsertRequest(PositionInsertRequest request)
        {
            ClientSend(request);
        }

        public void SendOrderStatusRequest(EquityOrderStatusRequest request)
        {
            ClientSend(request);
        }

        public void SendLocateQuoteRequest(LocateQuoteRequest request)
        {
            ClientSend(request);
        }

        public void SendLocateOrderSingle(LocateConfirmationRequest request)
        {
            ClientSend(request);
        }

        public void SendLastUsersActivitiesRequest(LastUsersActivitiesRequest request)
        {
            ClientSend(request);
        }

        /// <summary>
        /// Builds a new one-element list on each call, but that list always holds the same Events
        /// instance.
        /// </summary>
        public override IEnumerable<BaseDataListener> GetDataListeners()
        {
            return new List<BaseDataListener> { Events };
        }
    }
}
