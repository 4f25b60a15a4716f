/*
 * Sends historical equity data requests over channel 4. Replies come through the
 * EquityHistoricalDataListener created in the constructor, which is exposed both as Events and
 * through GetDataListeners.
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
    [DradaLixDataAccessName("HistoricalData", "EquityMarket")]
    public class EquityHistoricalDataClient : BaseDataClient
    {
        public EquityHistoricalDataListener Events { get; }
        public override byte Channel { get; } = 4;

        public EquityHistoricalDataClient(DeviceType deviceType, ITransportFactory transportFactory) : base(deviceType, transportFactory)
        {
            Events = new EquityHistoricalDataListener();
        }

        /// <summary>
        /// Passes the request to ClientSend unchanged. Unlike the order messages in the execution
        /// client, no user name is stamped on it.
        /// </summary>
        public void SendHistoricalRequest(EquityHistoricalDataRequest request)
        {
            ClientSend(request);
        }

        public override IEnumerable<BaseDataListener> GetDataListeners()
        {
            return new List<BaseDataListener> { Events };
        }
    }
}
