/*
 * Runs the fast crypto order pop-up. Show copies the given entry into this view model's own Entry
 * and raises OnShow; the send command passes that entry to the order execution component and
 * raises OnClose. Opening and closing the pop-up itself is left to whoever handles those two
 * events.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;

using DradaLix.Platform.Crypto.Models.ExecutionData;

using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.FastOrderView
{
    /// <summary>
    /// One pop-up per view (NonShared). Whoever opens a fast order takes the pop-up's view from the
    /// container and calls Show on its view model.
    /// </summary>
    [Export(typeof(IFastCryptoOrderEntryViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FastCryptoOrderEntryViewModel : ReactiveObject, IFastCryptoOrderEntryViewModel, IDisposable
    {
        [ImportingConstructor]
        public FastCryptoOrderEntryViewModel(CryptoOrderExecutionComponent orderExecutionComponent)
        {
            OrderExecutionComponent = orderExecutionComponent;
            // Until Show runs, Entry is the component's own entry; Show then replaces it with a
            // copy.
            Entry = orderExecutionComponent.Entry;
            SendOrderCommand = ReactiveCommand.Create(SendOrder);
        }

        public event Action OnShow;

        public event Action OnClose;

        private CryptoOrderExecutionComponent OrderExecutionComponent { get; }

        [Reactive]
        public CryptoOrderEntryModel Entry { get; private set; }

        public ICommand SendOrderCommand { get; }

        public void Show(CryptoOrderEntryModel entry)
        {
            // A copy keeps edits made in the pop-up off the caller's entry; the side stays the
            // entry's own.
            Entry = CryptoOrderExecutionComponent.CopyEntry(entry, entry.OrderSide);

            OnShow?.Invoke();
        }

        public void SendOrder()
        {
            // The entry is sent as it stands, with no further copy.
            OrderExecutionComponent.SendOrder(Entry);

            // OnClose is raised once SendOrder returns, whatever its outcome.
            OnClose?.Invoke();
        }

        public void Dispose()
        {
            // The component was imported for this view model alone, so it is disposed here.
            OrderExecutionComponent.Dispose();
        }
    }
}
