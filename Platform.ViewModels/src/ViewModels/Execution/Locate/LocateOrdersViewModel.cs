/*
 * Shows the locate orders of LocateOrdersService as a grid of LocateOrderProxy rows and sends
 * locate requests on the user's behalf. RequestLocateQuote asks for a quote on a symbol and share
 * count, and AcceptLocateOffer orders what the selected row offers. Proxies are created as orders
 * enter the service's list and disposed as they leave it.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

using DynamicData;

using DradaLix.Framework.Messages;
using DradaLix.Platform;
using DradaLix.Platform.Equity.Execution;

using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Execution.Locate
{
    [Export(typeof(ILocateOrdersViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class LocateOrdersViewModel : GridViewModelBase<GridViewSettingsModel>, ILocateOrdersViewModel
    {
        [ImportingConstructor]
        public LocateOrdersViewModel(LocateOrdersService locateOrdersService)
        {
            LocateOrdersService = locateOrdersService;

            // Each order gets its own proxy; DisposeMany disposes a proxy when its order is
            // removed, which ends that proxy's subscription to the order.
            Records = BindRecords(locateOrdersService.Records.Connect()
                                                     .Transform(locateOrder => new LocateOrderProxy(locateOrder))
                                                     .DisposeMany());
        }

        private LocateOrdersService LocateOrdersService { get; }

        public ReadOnlyObservableCollection<LocateOrderProxy> Records { get; }

        [Reactive]
        public LocateOrderProxy SelectedRecord { get; set; }

        public void RequestLocateQuote(string symbol, int shares)
        {
            // Every quote request carries a newly generated GUID as its ClientLocateId, so
            // repeated requests for the same symbol stay distinct.
            LocateOrdersService.SendLocateQuoteRequest(new LocateQuoteRequest
            {
                ClientLocateId = IdGenerator.GenerateGuid(),
                Symbol = symbol,
                RequestedShares = shares
            });
        }

        /// <summary>
        /// Orders all the offered shares at the offered price.
        /// </summary>
        public void AcceptLocateOffer()
        {
            // With no selected row there is nothing to accept, and nothing is sent.
            if (SelectedRecord == null)
            {
                return;
            }

            var locateOrder = SelectedRecord.LocateOrder;
            // The selected order's model itself is changed and sent, not a copy; e.g. an offer of
            // 500 shares sets OrderRequestedShares to 500 before the request goes out.
            locateOrder.OrderRequestedShares = locateOrder.OfferShares;
            LocateOrdersService.SendLocateOrderRequest(locateOrder);
        }
    }
}
