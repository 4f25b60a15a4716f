using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Equity.Utility;

using Platform.Shared.Models;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.FastOrderView
{
    /// <summary>
    /// One pop-up per view (NonShared). Whoever opens a fast order takes the pop-up's view from the
    /// container and calls Show on its view model.
    /// </summary>
    [Export(typeof(IFastOrderEntryViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FastOrderEntryViewModel : ReactiveObject, IFastOrderEntryViewModel, IDisposable
    {
        [ImportingConstructor]
        public FastOrderEntryViewModel(EquityOrderExecutionComponent orderExecutionComponent, RoutesManager routesManager)
        {
            OrderExecutionComponent = orderExecutionComponent;
            RoutesManager = routesManager;

            Entry = orderExecutionComponent.Entry;
            RoutesToIterate = new List<RouteToIterate>();
        }

        public event Action OnShow;

        public event Action OnClose;

        private EquityOrderExecutionComponent OrderExecutionComponent { get; }

        private RoutesManager RoutesManager { get; }

        [Reactive]
        public EquityOrderEntryModel Entry { get; private set; }

        [Reactive]
        public IEnumerable<RouteToIterate> RoutesToIterate { get; private set; }

        [Reactive]
        public string HotKeyGesture { get; set; }

        [Reactive]
        public bool IsLimitPriceEditEnabled { get; set; }

        [Reactive]
        public bool IsStopPriceEditEnabled { get; set; }

        /// <summary>
        /// The routes offered are the current account's, all cycled through; the order's own route
        /// is kept, or the first route is taken.
        /// </summary>
        public void Show(EquityOrderEntryModel entry)
        {
            var routes = RoutesManager.CurrentAccountAvailableRoutes.Items.ToList();
            RoutesToIterate = routes.Select(route => new RouteToIterate { Route = route, IsSelected = true }).ToList();

            Entry = EquityOrderExecutionComponent.CopyEntry(entry, entry.OrderSide);
            if (string.IsNullOrEmpty(Entry.Destination))
            {
                Entry.Destination = routes.FirstOrDefault();
            }

            OnShow?.Invoke();
        }

        /// <summary>
        /// Sends the order with the route chosen in the pop-up, then closes it.
        /// </summary>
        public void SendOrder()
        {
            OrderExecutionComponent.SendOrder(Entry);

            OnClose?.Invoke();
        }

        public void Dispose()
        {
            OrderExecutionComponent.Dispose();
        }
    }
}
