/*
 * Client for futures historical data that sends CryptoHistoricalDataRequest messages through the
 * inherited ClientSend and exposes one CryptoHistoricalDataListener as both Events and its only
 * listener.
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
    [DradaLixDataAccessName("FuturesHistoricalData", "FuturesMarket")]
    public class FuturesHistoricalDataClient : BaseDataClient
    {
        /// <summary>
        /// Fixed channel number for this client; the market-data client uses 21.
        /// </summary>
        public override byte Channel { get; } = 22;

        public CryptoHistoricalDataListener Events { get; }

        public FuturesHistoricalDataClient(DeviceType deviceType, ITransportFactory transportFactory) : base(deviceType, transportFactory)
        {
            Events = new CryptoHistoricalDataListener();
        }

        public void SendFuturesHistoricalRequest(CryptoHistoricalDataRequest request)
        {
            ClientSend(request);
        }

        public override IEnumerable<BaseDataListener> GetDataListeners()
        {
            // A new list is built per call, but it always holds the same Events instance.
            return new List<BaseDataListener>() { Events };
        }
    }
}
