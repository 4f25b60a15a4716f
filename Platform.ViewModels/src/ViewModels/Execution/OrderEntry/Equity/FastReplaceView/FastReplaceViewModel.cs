/*
 * Binds the fast replace base to equity orders: double prices, int shares, the equity TIF, type
 * and side, and EquityOrderExecutionService for sending replacements and reporting errors.
 */
using System.ComponentModel.Composition;
using System.Reactive.Linq;

using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Shared;

using Platform.Shared.Services;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.FastReplaceView
{
    [Export(typeof(IFastReplaceViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FastReplaceViewModel
        : FastReplaceViewModelBase<EquityOrderEntryModel, EquityPendingOrderRecord, double, int, EquityTimeInForce, EquityOrderType, EquityOrderSide>, IFastReplaceViewModel
    {
        /// <summary>
        /// The route copied from the working order into the entry's Destination is its Route; only
        /// each error's message is kept.
        /// </summary>
        [ImportingConstructor]
        public FastReplaceViewModel(EquityOrderExecutionService orderExecutionService, INotificationService notificationService)
            : base(EquityOrderEntryModel.Default, (entry, pendingOrder) => entry.Destination = pendingOrder.Route, orderExecutionService.SendReplaceOrder,
                   orderExecutionService.OnOrderError.Select(error => error.Message), notificationService)
        {
        }
    }
}
