/*
 * Wraps a LocateOrderModel as a grid row. Each property reads through to the wrapped order, and
 * every change the order reports is raised again on the proxy under the same property name, so
 * bindings on the row refresh. The forwarding lasts until Dispose.
 */
using System;

using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Shared;

using ReactiveUI;

namespace Platform.ViewModels.ViewModels.Execution.Locate
{
    /// <summary>
    /// A locate order as its grid row: the order's values, raising the order's changes as its
    /// own.
    /// </summary>
    public class LocateOrderProxy : ReactiveObject, IDisposable
    {
        /// <summary>
        /// The subscription to the order's Changed stream; it is ended only by Dispose.
        /// </summary>
        private readonly IDisposable _subscription;

        public LocateOrderProxy(LocateOrderModel locateOrder)
        {
            LocateOrder = locateOrder;

            // The forwarded name is the order's own, so it matches a proxy property only where the
            // names agree, as they do for every property below.
            _subscription = locateOrder.Changed.Subscribe(change => this.RaisePropertyChanged(change.PropertyName));
        }

        public LocateOrderModel LocateOrder { get; }

        public string AccountName => LocateOrder.AccountName;

        public string Symbol => LocateOrder.Symbol;

        public string TransactionNo => LocateOrder.TransactionNo;

        public DateTime Time => LocateOrder.Time;

        public LocateStatus LocateStatus => LocateOrder.LocateStatus;

        public int QuoteRequestedShares => LocateOrder.QuoteRequestedShares;

        public int OfferShares => LocateOrder.OfferShares;

        public double OfferPrice => LocateOrder.OfferPrice;

        public int ExecutedShares => LocateOrder.ExecutedShares;

        public double ExecPrice => LocateOrder.ExecPrice;

        public string RejectReason => LocateOrder.RejectReason;

        /// <summary>
        /// Stops forwarding the order's changes; the wrapped order itself stays untouched.
        /// </summary>
        public void Dispose()
        {
            _subscription.Dispose();
        }
    }
}
