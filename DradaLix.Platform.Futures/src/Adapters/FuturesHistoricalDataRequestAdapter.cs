/*
 * Wraps a CryptoHistoricalDataRequest so it can be handled through IHistoricalDataRequestAdapter.
 * The request id and the begin and end times are read from and written straight to the wrapped
 * request, so the adapter keeps no state of its own.
 */
using System;
using System.ComponentModel.Composition;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Adapters.Historical;

namespace DradaLix.Platform.Futures.Adapters {
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FuturesHistoricalDataRequestAdapter : IHistoricalDataRequestAdapter<CryptoHistoricalDataRequest> {
        public CryptoHistoricalDataRequest Target { get; }
        public long RequestId => Target.RequestId;
        public DateTime BeginDateTime {
            get => Target.BeginDateTime;
            // Setting the range changes the wrapped request itself, so any other holder of that
            // request sees the new times.
            set => Target.BeginDateTime = value;
        }

        public DateTime EndDateTime {
            get => Target.EndDateTime;
            set => Target.EndDateTime = value;
        }

        public FuturesHistoricalDataRequestAdapter(CryptoHistoricalDataRequest target) {
            Target = target;
        }
    }
}
