/*
 * Binds the fast replace base to crypto orders: decimal prices and amounts, the crypto TIF, type
 * and side, and CryptoOrderExecutionService for sending replacements and reporting errors.
 */
using System.ComponentModel.Composition;
using System.Reactive.Linq;

using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Crypto.Models.ExecutionData;
using DradaLix.Shared;

using Platform.Shared.Services;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.FastReplaceView
{
    [Export(typeof(IFastCryptoReplaceViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FastCryptoReplaceViewModel
        : FastReplaceViewModelBase<CryptoOrderEntryModel, CryptoPendingOrderRecord, decimal, decimal, CryptoTimeInForce, CryptoOrderType, CryptoOrderSide>, IFastCryptoReplaceViewModel
    {
        /// <summary>
        /// The route copied from the working order is its exchange; only each error's message
        /// reaches the notification.
        /// </summary>
        [ImportingConstructor]
        public FastCryptoReplaceViewModel(CryptoOrderExecutionService orderExecutionService, INotificationService notificationService)
            : base(CryptoOrderEntryModel.Default, (entry, pendingOrder) => entry.Exchange = pendingOrder.Exchange, orderExecutionService.SendReplaceOrder,
                   orderExecutionService.OnOrderError.Select(error => error.Message), notificationService)
        {
        }
    }
}
