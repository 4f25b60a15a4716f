/*
 * Client for futures market data, built like the historical client: it forwards
 * CryptoMarketDataRequest messages to ClientSend and exposes a single CryptoMarketDataListener
 * created in the constructor.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Framework.Messages;
using DradaLix.NetworkCommunication.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework
{
    [Export]
    [DradaLixDataAccessName("FuturesMarketData", "FuturesMarket")]
    public class FuturesMarketDataClient : BaseDataClient
    {
        /// <summary>
        /// Fixed channel number; the historical client uses 22.
        /// </summary>
        public override byte Channel { get; } = 21;

        public CryptoMarketDataListener Events { get; }

        public FuturesMarketDataClient(DeviceType deviceType, ITransportFactory transportFactory) : base(deviceType, transportFactory)
        {
            Events = new CryptoMarketDataListener();
        }

        public void SendMarketDataRequest(CryptoMarketDataRequest request)
        {
            ClientSend(request);
        }

        public override IEnumerable<BaseDataListener> GetDataListeners()
        {
            // Each call returns a fresh one-item list wrapping the same Events object.
            return new List<BaseDataListener>() { Events };
        }
    }
}
