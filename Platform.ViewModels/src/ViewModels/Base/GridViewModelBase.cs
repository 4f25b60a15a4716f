using System;
using System.Collections.ObjectModel;
using System.Reactive.Linq;

using DynamicData;

using Platform.Shared.Settings;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Base
{
    /// <summary>
    /// The base of a grid widget (orders, pendings, positions, trades, activity ...): its settings
    /// hold the columns, totals and filter of its grid, its rows are a service's records bound to
    /// a read-only collection, and its link slot (LinkedSlotId, 0 = not linked) is the slot whose
    /// widgets follow the symbol of a clicked row.
    /// </summary>
    public abstract class GridViewModelBase<TSettings> : ViewModelBase<TSettings>, IGridViewModel<TSettings>
        where TSettings : GridViewSettingsModel, new()
    {
        #region Properties

        [Reactive]
        public int LinkedSlotId { get; set; }

        /// <summary>
        /// The view is enabled while the widget is open (the shell disables it on close).
        /// </summary>
        public bool Activated { get; } = true;

        /// <summary>
        /// The views' header row holds nothing, so it stays hidden.
        /// </summary>
        public bool IsHeaderVisible { get; }

        /// <summary>
        /// The slot indicator shows while the widget is linked to a slot.
        /// </summary>
        public bool IsActivated => LinkedSlotId != 0;

        #endregion

        #region Methods

        /// <summary>
        /// Binds a service's records to a collection for the grid, on the UI thread; the binding
        /// ends with this view model.
        /// </summary>
        protected ReadOnlyObservableCollection<TRecord> BindRecords<TRecord>(IObservable<IChangeSet<TRecord>> records)
        {
            Subscriptions.Add(records.ObserveOn(RxApp.MainThreadScheduler)
                                     .Bind(out ReadOnlyObservableCollection<TRecord> collection)
                                     .Subscribe());

            return collection;
        }

        /// <summary>
        /// Binds a service's keyed records to a collection for the grid, on the UI thread.
        /// </summary>
        protected ReadOnlyObservableCollection<TRecord> BindRecords<TRecord, TKey>(IObservable<IChangeSet<TRecord, TKey>> records)
        {
            Subscriptions.Add(records.ObserveOn(RxApp.MainThreadScheduler)
                                     .Bind(out ReadOnlyObservableCollection<TRecord> collection)
                                     .Subscribe());

            return collection;
        }

        #endregion
    }
}
