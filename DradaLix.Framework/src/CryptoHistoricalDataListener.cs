/*
 * Exposes historical crypto data responses as an Rx stream. The single map entry casts an incoming
 * CryptoHistoricalDataResponse and pushes it into a private Subject, which subscribers reach
 * through a read-only observable.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Framework.Messages;

namespace DradaLix.Framework
{
    /// <summary>
    /// Unlike the other listeners this class is not sealed, so a subclass can override
    /// FillActionsMap and replace this one-entry map.
    /// </summary>
    public class CryptoHistoricalDataListener : BaseDataListener
    {
        protected override void FillActionsMap()
        {
            base.TypeAndAction = new Dictionary<Type, Action<object>>
                                 {
                                     {
                                         typeof (CryptoHistoricalDataResponse), (msg) =>
                                         OnCryptoHistoricalDataResponseSubject.OnNext((CryptoHistoricalDataResponse)msg)
                                     }
                                 };
        }

        private Subject<CryptoHistoricalDataResponse> OnCryptoHistoricalDataResponseSubject { get; } = new Subject<CryptoHistoricalDataResponse>();
        public IObservable<CryptoHistoricalDataResponse> OnCryptoHistoricalDataResponse => OnCryptoHistoricalDataResponseSubject.AsObservable();
    }
}
