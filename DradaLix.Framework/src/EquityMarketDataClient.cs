/*
 * Sends equity market data requests and time requests over channel 2, passing each unchanged to
 * ClientSend. The EquityMarketDataListener built in the constructor is both the Events property
 * and the only entry returned by GetDataListeners.
 */
using DradaLix.Framework.Messages;
using DradaLix.NetworkCommunication.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;
using System.Collections.Generic;
using System.Composition;

namespace DradaLix.Framework
{
    [Export]
    [DradaLixDataAccessName("MarketData", "EquityMarket")]
    public class EquityMarketDataClient : BaseDataClient
    {
        public EquityMarketDataListener Events { get; }
        public override byte Channel { get; } = 2;

        public EquityMarketDataClient(DeviceType deviceType, ITransportFactory transportFactory) : base(deviceType, transportFactory)
        {
            Events = new EquityMarketDataListener();            
        }

        public void SendMarketDataRequest(EquityMarketDataRequest request)
        {
            ClientSend(request);
        }

        /// <summary>
        /// Time requests go out on the same channel as market data requests. This client has no
        /// separate listener for them.
        /// </summary>
        public void SendTimeRequest(EquityTimeRequest request)
        {
            ClientSend(request);
        }

        public override IEnumerable<BaseDataListener> GetDataListeners()
        {
            return new List<BaseDataListener> { Events };
        }
    }
}
