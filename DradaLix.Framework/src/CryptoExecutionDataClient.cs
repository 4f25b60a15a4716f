/*
 * Client on channel 8 that sends crypto order and execution requests and exposes the replies
 * through a CryptoExecutionDataListener. The constructor creates that listener once, and
 * GetDataListeners returns it to callers. PlaceCryptoOrder and CancelCryptoOrder stamp the current
 * user's name onto the message before sending, overwriting any value the caller set; the other
 * requests go out unchanged.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Framework.Messages;
using DradaLix.NetworkCommunication.Interfaces;
using DradaLix.NetworkCommunication.Messages;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework {
    [Export]
    [DradaLixDataAccessName("CryptoExecutionData", "CryptoMarket")]
    public class CryptoExecutionDataClient : BaseDataClient {
        #region Constants

        /// <summary>
        /// Each client in this code has its own channel number: market data uses 6, historical data
        /// 7, and execution 8.
        /// </summary>
        public override byte Channel { get; } = 8;

        #endregion

        #region Constructors

        public CryptoExecutionDataClient( DeviceType deviceType, ITransportFactory transportFactory )
            : base( deviceType, transportFactory ) {
            // One listener per client instance, shared by every call to GetDataListeners.
            Events = new CryptoExecutionDataListener();
        }

        #endregion

        #region Public

        #region Properties

        public CryptoExecutionDataListener Events { get; }

        #endregion

        #region Overrides of BaseDataClient

        public override IEnumerable<BaseDataListener> GetDataListeners() {
            // A new list is built on each call, but it always holds the same Events instance.
            return new List<BaseDataListener> { Events };
        }

        #endregion

        #region Data Sending

        /// <summary>
        /// A null order throws NullReferenceException on the UserName assignment before anything is
        /// sent.
        /// </summary>
        public virtual void PlaceCryptoOrder( NewCryptoOrder newCryptoOrder ) {
            newCryptoOrder.UserName = CurrentUserCredentials.UserName;
            ClientSend( newCryptoOrder );
        }

        public virtual void CancelCryptoOrder( CancelCryptoOrder cancelCryptoOrder ) {
            cancelCryptoOrder.UserName = CurrentUserCredentials.UserName;
            ClientSend( cancelCryptoOrder );
        }

        /// <summary>
        /// Unlike order placement and cancellation, no user name is stamped here; the request is
        /// sent exactly as the caller built it.
        /// </summary>
        public void SendExecutionHistoryRequest(CryptoExecutionHistoryRequest request)
        {
            ClientSend(request);
        }

        public void SendCryptoOrderStatusRequest(CryptoOrderStatusRequest request)
        {
            ClientSend(request);
        }

        public void SendSupportedCryptoRoutesRequest(SupportedCryptoRoutesRequest request)
        {
            ClientSend(request);
        }

        public void SendLastUsersActivitiesRequest(LastUsersActivitiesRequest request)
        {
            ClientSend(request);
        }

        #endregion

        #endregion
    }
}
