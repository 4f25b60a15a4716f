/*
 * Wraps a CryptoHistoricalDataRequest so it can be handled through the generic historical request
 * adapter interface; the id and both dates are read from the wrapped request.
 */
using System;
using System.ComponentModel.Composition;

using DradaLix.Platform.Adapters.Historical;
using DradaLix.Framework.Messages;

namespace DradaLix.Platform.Crypto.Adapters
{
    /// <summary>
    /// NonShared means each import through composition gets its own adapter rather than one common
    /// instance.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoHistoricalDataRequestAdapter : IHistoricalDataRequestAdapter<CryptoHistoricalDataRequest>
    {
        public CryptoHistoricalDataRequestAdapter(CryptoHistoricalDataRequest target) => Target = target;

        public CryptoHistoricalDataRequest Target { get; }

        public long RequestId => Target.RequestId;

        /// <summary>
        /// The setter writes into the wrapped request itself, so anyone holding Target sees the
        /// changed range.
        /// </summary>
        public DateTime BeginDateTime { get => Target.BeginDateTime; set => Target.BeginDateTime = value; }

        public DateTime EndDateTime { get => Target.EndDateTime; set => Target.EndDateTime = value; }
    }
}
