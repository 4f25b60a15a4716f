/*
 * Answers an equity historical data request with its bars, a message and a response code. The int
 * constructor sets the inherited RequestId, which ties the answer to its request; the
 * parameterless one leaves RequestId at its default and BarList null until assigned.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// The bars of an equity historical data request.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class EquityHistoricalDataResponse : EquityHistoricalData
    {
        #region Constructors

        public EquityHistoricalDataResponse()
        {
        }

        public EquityHistoricalDataResponse(int requestId)
        {
            RequestId = requestId;
        }

        #endregion

        #region Properties

        public List<EquityBar> BarList { get; set; }

        public string Message { get; set; }

        public EquityHistoricalResponseCode ResponseCode { get; set; }

        #endregion
    }
}
