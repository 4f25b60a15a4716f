namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Windows.Input;

    using DynamicData;

    using DradaLix.Platform.Crypto.Execution;
    using DradaLix.Platform.Crypto.Management;
    using DradaLix.Platform.Crypto.Models.ExecutionData;
    using DradaLix.Platform.Crypto.Utility;
    using DradaLix.Platform.Models;
    using DradaLix.Shared;

    using Platform.Shared.Services;
    using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.OrderBookOrderEntry;

    using ReactiveUI;

    using LocalizationResources = Platform.Localization.Properties.Resources;

    /// <summary>
    /// The crypto order entry of a widget: the entry the user fills in (account, symbol, exchange,
    /// TIF, type, amount, prices) and its Buy and Sell, which send it through
    /// CryptoOrderExecutionService. An order the service refuses is shown with the service's
    /// message.
    /// </summary>
    [Export(typeof(CryptoOrderExecutionComponent))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoOrderExecutionComponent : ReactiveObject, IOrderBookOrderExecutionComponent, IDisposable
    {
        #region Fields

        private readonly HashSet<string> _sentOrderIds = new HashSet<string>();

        private readonly ReadOnlyObservableCollection<string> _accounts;

        private readonly ReadOnlyObservableCollection<string> _routes;

        private readonly IDisposable _subscriptions;

        #endregion

        #region Constructors

        [ImportingConstructor]
        public CryptoOrderExecutionComponent(CryptoOrderExecutionService orderExecutionService, CryptoAccountService accountService,
                                             CryptoRoutesManager routesManager, INotificationService notificationService)
        {
            OrderExecutionService = orderExecutionService;
            NotificationService = notificationService;

            Entry = CryptoOrderEntryModel.Default;
            Entry.AccountName = accountService.CurrentAccount?.AccountName;

            BuyCommand = ReactiveCommand.Create(() => SendOrder(CopyEntry(Entry, CryptoOrderSide.Buy)));
            SellCommand = ReactiveCommand.Create(() => SendOrder(CopyEntry(Entry, CryptoOrderSide.Sell)));

            _subscriptions = new CompositeDisposable
            {
                accountService.LinkedAccounts.Connect()
                              .Transform(account => account.AccountName)
                              .ObserveOn(RxApp.MainThreadScheduler)
                              .Bind(out _accounts)
                              .Subscribe(),
                routesManager.CurrentAccountAvailableRoutes.Connect()
                             .ObserveOn(RxApp.MainThreadScheduler)
                             .Bind(out _routes)
                             .Subscribe(),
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

        private CryptoOrderExecutionService OrderExecutionService { get; }

        private INotificationService NotificationService { get; }

        public CryptoOrderEntryModel Entry { get; }

        public ReadOnlyObservableCollection<string> Accounts => _accounts;

        /// <summary>
        /// The exchanges (routes) of the current account.
        /// </summary>
        public ReadOnlyObservableCollection<string> Routes => _routes;

        public IEnumerable<CryptoOrderType> OrderTypes { get; } = Enum.GetValues(typeof(CryptoOrderType)).Cast<CryptoOrderType>().ToList();

        public IEnumerable<CryptoTimeInForce> TimesInForce { get; } = Enum.GetValues(typeof(CryptoTimeInForce)).Cast<CryptoTimeInForce>().ToList();

        public ICommand BuyCommand { get; }

        public ICommand SellCommand { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Makes the symbol (and its exchange, when it has one) the entry's.
        /// </summary>
        public void ChangeStock(StockInfo stock)
        {
            Entry.Symbol = stock.Symbol;
            if (!string.IsNullOrEmpty(stock.Exchange))
            {
                Entry.Exchange = stock.Exchange;
            }
        }

        /// <summary>
        /// Sends an order made from an entry; the service's refusal of it is shown to the user.
        /// </summary>
        public void SendOrder(CryptoOrderEntryModel orderEntry)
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
        public static CryptoOrderEntryModel CopyEntry(CryptoOrderEntryModel entry, CryptoOrderSide side)
        {
            return new CryptoOrderEntryModel
            {
                AccountName = entry.AccountName,
                Symbol = entry.Symbol,
                Exchange = entry.Exchange,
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

        #endregion
    }
}
