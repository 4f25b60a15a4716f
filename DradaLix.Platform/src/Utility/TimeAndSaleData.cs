/*
 * Collects time-and-sale records into a list capped at 1000: each AddTnsRecord goes to a subject,
 * records are gathered into 300 ms batches and appended in one edit, with the oldest dropped once
 * the cap is reached.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using ReactiveUI;

namespace DradaLix.Platform.Utility
{
    public class TimeAndSaleData<T> : IDisposable
    {
        private readonly IDisposable _tnsUpdateDisposable;

        private readonly Subject<T> _tnsUpdates = new Subject<T>();
        private readonly SourceList<T> _tnsRecords = new SourceList<T>();

        public TimeAndSaleData()
        {
            // Batches are not moved to the UI scheduler, so the list is edited on the buffer
            // timer's thread.
            _tnsUpdateDisposable =
                _tnsUpdates
                    .Buffer(TimeSpan.FromMilliseconds(300))
                    .Subscribe(newRecords => UpdateTnSRecords(_tnsRecords, newRecords));
        }

        public IObservableList<T> TnSRecords => _tnsRecords;

        public void Dispose()
        {
            // Completing the subject first makes Buffer hand its pending records to
            // UpdateTnSRecords before the list is disposed.
            _tnsUpdates?.OnCompleted();
            _tnsUpdates?.Dispose();
            _tnsRecords?.Dispose();
            _tnsUpdateDisposable?.Dispose();
        }

        public void AddTnsRecord(T record)
        {
            _tnsUpdates.OnNext(record);
        }

        private void UpdateTnSRecords(SourceList<T> records, IList<T> timeAndSaleRecords)
        {
            // Idle 300 ms windows produce empty batches, which are skipped without opening an
            // edit.
            if (timeAndSaleRecords.Count == 0)
            {
                return;
            }

            records.Edit(inner =>
            {
                inner.AddRange(timeAndSaleRecords);

                // Trimming happens only once the list reaches 1000 and removes the oldest items
                // beyond 1000, e.g. 1000 items after adding 5 drops 5, leaving 995 older plus
                // 5 new at 1000.
                if (inner.Count >= 1000)
                {
                    inner.RemoveRange(0, inner.Count - 1000);
                }
            });
        }
    }
}
