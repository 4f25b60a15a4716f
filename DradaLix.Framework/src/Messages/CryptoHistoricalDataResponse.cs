/*
 * Returns the bars for a historical data request together with a response code and message text,
 * under the request's id.
 */
using System.Composition;
using System.Collections.Generic;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public sealed class CryptoHistoricalDataResponse : CryptoHistoricalData
    {
        /// <summary>
        /// The message defaults to an empty string. BarList is not set here and stays null until it
        /// is filled.
        /// </summary>
        public CryptoHistoricalDataResponse(int requestId, CryptoHistoricalResponseCode responseCode, string message = "") :
            base(requestId)
        {
            ResponseCode = responseCode;
            Message = message;
        }

        public CryptoHistoricalDataResponse() : base(0)
        {
        }

        /// <summary>
        /// Bar listesi
        /// </summary>
        public List<CryptoBar> BarList { get; set; }

        public string Message { get; set; }

        public CryptoHistoricalResponseCode ResponseCode { get; set; }
    }
}
