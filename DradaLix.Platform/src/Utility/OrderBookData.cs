/*
 * Keeps an order book as a keyed cache of records. Single updates enter a subject, are gathered
 * into 300 ms batches and handed on the UI scheduler to the derived ProcessUpdates, which can edit
 * the cache through the protected overload. Every cache change then calls SetLevelIndexes with a
 * snapshot of all records, also on the UI scheduler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using ReactiveUI;

namespace DradaLix.Platform.Utility
{
    public abstract class OrderBookData<T>
    {
        private readonly IDisposable _updatesDisposer;
        private readonly IDisposable _levelIndexUpdateDisposer;

        private readonly Subject<T> _orderBookUpdates;
        private readonly SourceCache<T, int> _records;

        protected OrderBookData()
        {
            _orderBookUpdates = new Subject<T>();
            // Records that GetKeySelector maps to the same key replace each other instead of being
            // duplicated.
            _records = new SourceCache<T, int>(GetKeySelector);

            // Buffer emits every 300 ms even with no updates, so ProcessUpdates may receive an
            // empty batch.
            _updatesDisposer =
                OrderBookUpdates
                    .Buffer(TimeSpan.FromMilliseconds(300))
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(ProcessUpdates);

            // ToList hands SetLevelIndexes a snapshot that stays fixed while the cache keeps
            // changing.
            _levelIndexUpdateDisposer = Records.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(changes => SetLevelIndexes(Records.Items.ToList()));
        }

        public IObservableCache<T, int> Records => _records;

        private IObservable<T> OrderBookUpdates => _orderBookUpdates.AsObservable();

        protected abstract int GetKeySelector(T data);

        protected abstract void ProcessUpdates(IEnumerable<T> newRecords);

        protected abstract void SetLevelIndexes(IList<T> records);

        public void ProcessCache(IEnumerable<T> cache)
        {
            // Loads records straight into the cache, bypassing the 300 ms batching used for single
            // updates.
            _records.AddOrUpdate(cache);
        }

        public void ProcessOrderBookUpdate(T model)
        {
            _orderBookUpdates.OnNext(model);
        }

        public void Reset()
        {
            _records.Clear();
        }

        public void Dispose()
        {
            // Both subscriptions are disposed before the subject completes, so no final batch
            // reaches ProcessUpdates.
            _updatesDisposer.Dispose();
            _levelIndexUpdateDisposer.Dispose();
            _orderBookUpdates.OnCompleted();
            _orderBookUpdates.Dispose();
        }

        protected void ProcessUpdates(Action<ISourceUpdater<T, int>> updateAction)
        {
            _records.Edit(updateAction);

            Observable.Start(() => { });
        }
    }
}
