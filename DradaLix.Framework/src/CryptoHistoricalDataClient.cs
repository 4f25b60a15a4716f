/*
 * Client on channel 7 that sends historical crypto data requests and exposes the replies through a
 * CryptoHistoricalDataListener created in its constructor. GetDataListeners hands out that same
 * listener, and requests are sent exactly as the caller built them.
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
    [DradaLixDataAccessName("CryptoHistoricalData", "CryptoMarket")]
    public class CryptoHistoricalDataClient : BaseDataClient {
        #region Constants

        /// <summary>
        /// Channel 7 separates this client from the market data (6) and execution (8) clients.
        /// </summary>
        public override byte Channel { get; } = 7;

        #endregion

        #region Constructors

        public CryptoHistoricalDataClient( DeviceType deviceType, ITransportFactory transportFactory )
            : base( deviceType, transportFactory ) {
            // Created once here, so every GetDataListeners call returns this same instance.
            Events = new CryptoHistoricalDataListener();
        }

        #endregion

        #region Public

        #region Properties

        public CryptoHistoricalDataListener Events { get; }

        #endregion

        #region Data Sending

        /// <summary>
        /// No user name or other field is added before sending.
        /// </summary>
        public void SendCryptoHistoricalRequest(CryptoHistoricalDataRequest request)
        {
            ClientSend(request);
        }

        #endregion

        #region Overrides of BaseDataClient

        public override IEnumerable<BaseDataListener> GetDataListeners() {
            // A fresh list on each call, always holding the same Events instance.
            return new List<BaseDataListener> { Events };
        }

        #endregion

        #endregion
    }
}
