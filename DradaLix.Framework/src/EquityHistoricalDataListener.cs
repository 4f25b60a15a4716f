/*
 * Turns EquityHistoricalDataResponse messages into one observable stream. It registers a single
 * type-to-handler entry in TypeAndAction, and that handler forwards each message into a private
 * Subject.
 */
using System;
using System.Collections.Generic;
using DradaLix.Framework.Messages;
using System.Reactive.Subjects;
using System.Reactive.Linq;

namespace DradaLix.Framework
{
    public sealed class EquityHistoricalDataListener : BaseDataListener
    {
        //<Summary>
        //Message Delivered in Response to <see cref="EquityHistoricalDataRequest"/>
        //</Summary>
        public IObservable<EquityHistoricalDataResponse> OnHistoricalDataResponse => OnHistoricalDataResponseSubject.AsObservable();
        /// <summary>
        /// This is the only Subject here. A subscriber that attaches after a response is pushed
        /// does not receive it, because a Subject replays nothing.
        /// </summary>
        private Subject<EquityHistoricalDataResponse> OnHistoricalDataResponseSubject { get; } = new Subject<EquityHistoricalDataResponse>();

        protected override void FillActionsMap()
        {
            var actionsMap = new Dictionary<Type, Action<object>>();

            actionsMap.Add(typeof(EquityHistoricalDataResponse), msg => OnHistoricalDataResponseSubject.OnNext((EquityHistoricalDataResponse)msg));

            TypeAndAction = actionsMap;
        }
    }
}
