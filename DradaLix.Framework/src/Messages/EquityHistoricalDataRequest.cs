/*
 * Requests a symbol's bars over a time span, as a DradaLixPacket exported for composition. It
 * carries two separate pairs of DateTime bounds, one for dates and one for filter times, plus a
 * request type and its parameter; nothing here checks that begin precedes end.
 */
using System;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Asks for the bars of a symbol between two times.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class EquityHistoricalDataRequest : EquityHistoricalData
    {
        #region Properties

        public string Symbol { get; set; }

        public DateTime BeginDateTime { get; set; }

        public DateTime EndDateTime { get; set; }

        public DateTime BeginFilterTime { get; set; }

        public DateTime EndFilterTime { get; set; }

        public EquityHistoryRequestType RequestType { get; set; }

        public EquityRequestTypeParam RequestTypeParam { get; set; }

        #endregion
    }
}
