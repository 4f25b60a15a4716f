namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Reactive.Linq;
    using System.Windows.Input;

    using DynamicData;

    using DradaLix.Platform.Equity.Execution;
    using DradaLix.Platform.Equity.Management;
    using DradaLix.Platform.Equity.Models.ExecutionData;
    using DradaLix.Platform.Equity.Utility;
    using DradaLix.Platform.Models;
    using DradaLix.Shared;

    using Platform.Shared.Services;
    using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.Level2OrderEntryView;

    using ReactiveUI;

    using LocalizationResources = Platform.Localization.Properties.Resources;

    /// <summary>
    /// The equity order entry of a widget: the entry the user fills in (account, symbol, route,
    /// TIF, type, shares, prices) and its Buy and Sell, which send it through
    /// EquityOrderExecutionService. An order the service refuses is shown with the service's
    /// message.
    /// </summary>
    [Export(typeof(EquityOrderExecutionComponent))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EquityOrderExecutionComponent : ReactiveObject, IOrderExecutionComponentBase, ILevel2OrderExecutionComponent, IDisposable
    {
        #region Fields

        private readonly HashSet<string> _sentOrderIds = new HashSet<string>();

        private readonly ReadOnlyObservableCollection<string> _accounts;

        private readonly ReadOnlyObservableCollection<string> _routes;

        private readonly IDisposable _subscriptions;

        #endregion

        #region Constructors

        [ImportingConstructor]
        public EquityOrderExecutionComponent(EquityOrderExecutionService orderExecutionService, AccountService accountService,
                                             RoutesManager routesManager, INotificationService notificationService)
        {
            OrderExecutionService = orderExecutionService;
            NotificationService = notificationService;

            Entry = EquityOrderEntryModel.Default;
            Entry.Symbol = string.Empty;
            Entry.AccountName = accountService.CurrentAccount?.AccountName;

            BuyCommand = ReactiveCommand.Create(() => SendOrder(EquityOrderSide.Buy));
            SellCommand = ReactiveCommand.Create(() => SendOrder(EquityOrderSide.Sell));

            _subscriptions = new System.Reactive.Disposables.CompositeDisposable
            {
                accountService.LinkedAccounts.Connect()
                              .Transform(account => account.AccountName)
                              .ObserveOn(RxApp.MainThreadScheduler)
                              .Bind(out _accounts)
                              .Subscribe(),
                routesManager.CurrentAccountAvailableRoutes.Connect()
                             .ObserveOn(RxApp.MainThreadScheduler)
                             .Bind(out _routes)
                             .Subscribe(_ => TakeFirstRoute()),
                accountService.CurrentAccountChanged
                              .Where(account => account != null && string.IsNullOrEmpty(Entry.AccountName))
                              .Subscribe(account => Entry.AccountName = account.AccountName),
                orderExecutionService.OnOrderError
                                     .Where(error => _sentOrderIds.Contains(error.ClientOrderId))
                                     .Subscribe(error => NotificationService.ShowNotification(new Notification(LocalizationResources.MessageCaptionError, error.Message)))
            };
        }

        #endregion

        #region Properties

        private EquityOrderExecutionService OrderExecutionService { get; }

        private INotificationService NotificationService { get; }

        public EquityOrderEntryModel Entry { get; }

        /// <summary>
        /// The linked accounts the order can be sent for.
        /// </summary>
        public ReadOnlyObservableCollection<string> Accounts => _accounts;

        /// <summary>
        /// The routes (destinations) of the current account.
        /// </summary>
        public ReadOnlyObservableCollection<string> Routes => _routes;

        public IEnumerable<EquityOrderType> OrderTypes { get; } = new[] { EquityOrderType.Market, EquityOrderType.Limit, EquityOrderType.Stop, EquityOrderType.StopLimit };

        public IEnumerable<EquityTimeInForce> TimesInForce { get; } = Enum.GetValues(typeof(EquityTimeInForce)).Cast<EquityTimeInForce>().ToList();

        public ICommand BuyCommand { get; }

        public ICommand SellCommand { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Sends the entry's order on the side.
        /// </summary>
        public void SendOrder(EquityOrderSide side)
        {
            SendOrder(CopyEntry(Entry, side));
        }

        /// <summary>
        /// Sends an order made from the entry; the service's refusal of it is shown to the user.
        /// </summary>
        public void SendOrder(EquityOrderEntryModel orderEntry)
        {
            using (OrderExecutionService.OnNewOrder.Subscribe(newOrder => _sentOrderIds.Add(newOrder.ClientOrderId)))
            {
                OrderExecutionService.SendOrder(orderEntry);
            }
        }

        /// <summary>
        /// The order an entry describes, on the side, apart from the entry the user goes on
        /// editing.
        /// </summary>
        public static EquityOrderEntryModel CopyEntry(EquityOrderEntryModel entry, EquityOrderSide side)
        {
            return new EquityOrderEntryModel
            {
                AccountName = entry.AccountName,
                Symbol = entry.Symbol,
                Destination = entry.Destination,
                Tif = entry.Tif,
                OrderType = entry.OrderType,
                OrderSide = side,
                Shares = entry.Shares,
                Price = entry.Price,
                StopPrice = entry.StopPrice,
                IsHidden = entry.IsHidden
            };
        }

        public void Dispose()
        {
            _subscriptions.Dispose();
        }

        private void TakeFirstRoute()
        {
            if (string.IsNullOrEmpty(Entry.Destination) && _routes.Count > 0)
            {
                Entry.Destination = _routes[0];
            }
        }

        #endregion
    }
}
