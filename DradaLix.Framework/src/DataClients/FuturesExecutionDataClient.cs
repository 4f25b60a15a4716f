namespace DradaLix.Framework.DataClients
{
    using System.Collections.Generic;
    using System.Composition;
    using DradaLix.Framework.DataListeners;
    using DradaLix.Framework.Messages;
    using DradaLix.NetworkCommunication.Interfaces;
    using DradaLix.Shared;
    using DradaLix.Shared.Attributes;

    /// <summary>
    /// Data client for futures order executions
    /// </summary>
    [DradaLixDataAccessName("FuturesExecutionData", "FuturesMarket")]
    [Export]
    public class FuturesExecutionDataClient : BaseDataClient
    {
        /// <inheritdoc />
        public FuturesExecutionDataClient(DeviceType deviceType, ITransportFactory transportFactory)
            : base(deviceType, transportFactory)
        {
            // The listener is built in the constructor and exposed read-only through Events.
            // Because of that, GetDataListeners always returns this same instance.
            this.Events = new FuturesExecutionDataListener();
        }

        /// <inheritdoc />
        public override byte Channel { get; } = 23;

        /// <summary>
        /// Gets data listener for futures order executions
        /// </summary>
        public FuturesExecutionDataListener Events { get; }

        /// <summary>
        /// Places a new order for futures trading
        /// </summary>
        /// <param name="newFuturesOrder">The order to be given for futures trading</param>
        public virtual void PlaceFuturesOrder(NewFuturesOrder newFuturesOrder)
        {
            // The user name is overwritten from the current credentials on every send. Any value
            // the caller set on the order is discarded.
            newFuturesOrder.UserName = this.CurrentUserCredentials.UserName;
            this.ClientSend(newFuturesOrder);
        }

        /// <summary>
        /// Cancels a currently placed futures order
        /// </summary>
        /// <param name="cancelFuturesOrder">The order to be cancelled</param>
        public virtual void CancelFuturesOrder(CancelFuturesOrder cancelFuturesOrder)
        {
            // The user name is stamped the same way as for new orders, so a cancel always goes out
            // under the current user.
            cancelFuturesOrder.UserName = this.CurrentUserCredentials.UserName;
            this.ClientSend(cancelFuturesOrder);
        }

        /// <summary>
        /// Unlike order placement and cancellation, this forwards the request unchanged, with no
        /// user name stamped. Its response arrives on Events.OnFuturesExecutionHistoryResponse.
        /// </summary>
        public void SendExecutionHistoryRequest(FuturesExecutionHistoryRequest request) =>
            this.ClientSend(request);

        /// <summary>
        /// The request is forwarded as given. Its answer arrives on
        /// Events.OnFuturesOrderStatusResponse.
        /// </summary>
        public void SendFuturesOrderStatusRequest(FuturesOrderStatusRequest request) =>
            this.ClientSend(request);

        /// <summary>
        /// The request is forwarded as given. Its answer arrives on
        /// Events.OnSupportedFuturesRoutesResponse.
        /// </summary>
        public void SendSupportedFuturesRoutesRequest(SupportedFuturesRoutesRequest request) =>
            this.ClientSend(request);

        /// <summary>
        /// The request is forwarded as given. No entry in this client's listener maps a response
        /// type for this request.
        /// </summary>
        public void SendLastUsersActivitiesRequest(LastUsersActivitiesRequest request) =>
            this.ClientSend(request);

        /// <inheritdoc />
        public override IEnumerable<BaseDataListener> GetDataListeners() =>
        new List<BaseDataListener>
        {
            this.Events
        };
    }
}
