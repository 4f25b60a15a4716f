/*
 * Client on channel 6 that sends crypto market data requests and exposes the replies through a
 * CryptoMarketDataListener created in its constructor. GetDataListeners returns that same
 * listener, and requests are forwarded exactly as the caller built them.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Framework.Messages;
using DradaLix.NetworkCommunication.Interfaces;
using DradaLix.NetworkCommunication.Messages;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework
{
    [Export]
    [DradaLixDataAccessName("CryptoMarketData", "CryptoMarket")]
    public class CryptoMarketDataClient : BaseDataClient
    {
        #region Constants

        /// <summary>
        /// Channel 6 separates this client from the historical (7) and execution (8) clients.
        /// </summary>
        public override byte Channel { get; } = 6;

        #endregion

        #region Constructors

        public CryptoMarketDataClient(DeviceType deviceType, ITransportFactory transportFactory)
            : base(deviceType, transportFactory)
        {
            // One listener per client, reused for the client's lifetime.
            Events = new CryptoMarketDataListener();
        }

        #endregion

        #region Public

        #region Properties

        public CryptoMarketDataListener Events { get; }

        #endregion

        #region Data Sending

        /// <summary>
        /// The request is forwarded as given, with no user name stamped on it.
        /// </summary>
        public void SendMarketDataRequest(CryptoMarketDataRequest request)
        {
            ClientSend(request);
        }

        #endregion

        #region Overrides of BaseDataClient

        public override IEnumerable<BaseDataListener> GetDataListeners()
        {
            // A fresh list on each call, always wrapping the same Events instance.
            return new List<BaseDataListener> { Events };
        }

        #endregion

        #endregion
    }
}
