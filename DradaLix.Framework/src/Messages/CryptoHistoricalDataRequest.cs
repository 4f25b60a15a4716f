/*
 * Requests candle bars for one symbol and exchange between two times, at the time frame given in
 * RequestType, with a request id held by the base type.
 */
using System;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public sealed class CryptoHistoricalDataRequest : CryptoHistoricalData
    {
        public CryptoHistoricalDataRequest(int requestId) : base(requestId)
        {
        }

        public CryptoHistoricalDataRequest() : base(0)
        {

        }
        public string Symbol { get; set; }
        public string Exchange { get; set; }

        public DateTime BeginDateTime { get; set; }
        public DateTime EndDateTime { get; set; }

        /// <summary>
        /// İstenilen bar tablosunun sunucuda hangi timeFrame ile oluştuğunu belirtir
        /// </summary>
        public CryptoCandleTimeFrame RequestType { get; set; }

        /// <summary>
        /// The s format writes sortable times. For example, id 7 prints as
        /// 7/Symbol/Exchange/RequestType/2020-06-17T21:15:00/ followed by the end time.
        /// </summary>
        public override string ToString()
        {
            return $"{RequestId}/{Symbol}/{Exchange}/{RequestType}/{BeginDateTime:s}/{EndDateTime:s}";
        }
    }
}
