/*
 * Wraps an equity historical data request so generic historical-data code can read its request id
 * and read or change its time window. Every property forwards straight to the wrapped request, so
 * changes made through the adapter land on that same object.
 */
using System;
using System.ComponentModel.Composition;
using DradaLix.Platform.Adapters.Historical;
using DradaLix.Framework.Messages;

namespace DradaLix.Platform.Equity.Adapters
{
    /// <summary>
    /// NonShared gives each import its own adapter instance.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EquityHistoricalDataRequestAdapter : IHistoricalDataRequestAdapter<EquityHistoricalDataRequest>
    {
        public EquityHistoricalDataRequestAdapter(EquityHistoricalDataRequest target)
        {
            Target = target;
        }

        public EquityHistoricalDataRequest Target { get; }

        public long RequestId => Target.RequestId;

        public DateTime BeginDateTime
        {
            get => Target.BeginDateTime;
            set => Target.BeginDateTime = value;
        }

        public DateTime EndDateTime
        {
            get => Target.EndDateTime;
            set => Target.EndDateTime = value;
        }
    }
}
