namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.FastReplaceView
{
    using System;
    using System.ComponentModel.Composition;
    using System.Windows.Input;

    using DradaLix.Platform.Crypto.Execution;
    using DradaLix.Platform.Crypto.Models.ExecutionData;
    using DradaLix.Platform.Models;

    using Platform.Shared.Services;

    using ReactiveUI;
    using ReactiveUI.Fody.Helpers;

    using LocalizationResources = Platform.Localization.Properties.Resources;

    [Export(typeof(IFastCryptoReplaceViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FastCryptoReplaceViewModel : ReactiveObject, IFastCryptoReplaceViewModel
    {
        private long _ticketNo;

        private string _clientOrderId;

        [ImportingConstructor]
        public FastCryptoReplaceViewModel(CryptoOrderExecutionService orderExecutionService, INotificationService notificationService)
        {
            OrderExecutionService = orderExecutionService;
            NotificationService = notificationService;
            Entry = CryptoOrderEntryModel.Default;
            ReplaceCommand = ReactiveCommand.Create(ReplaceOrder);
        }

        public event Action OnShow;

        public event Action OnClose;

        private CryptoOrderExecutionService OrderExecutionService { get; }

        private INotificationService NotificationService { get; }

        [Reactive]
        public CryptoOrderEntryModel Entry { get; private set; }

        public ICommand ReplaceCommand { get; }

        public void Show(CryptoPendingOrderRecord pendingOrder)
        {
            _ticketNo = pendingOrder.TicketNo;
            _clientOrderId = pendingOrder.ClientOrderId;

            Entry = new CryptoOrderEntryModel
            {
                AccountName = pendingOrder.AccountName,
                Symbol = pendingOrder.Symbol,
                Exchange = pendingOrder.Exchange,
                OrderSide = pendingOrder.Side,
                OrderType = pendingOrder.Type,
                Tif = pendingOrder.TimeInForce,
                Shares = pendingOrder.RemainShares,
                Price = pendingOrder.EntryPrice,
                StopPrice = pendingOrder.StopPrice,
                IsHidden = pendingOrder.IsHidden
            };

            OnShow?.Invoke();
        }

        /// <summary>
        /// The service checks the entry before the working order is touched; its refusal is shown.
        /// </summary>
        public void ReplaceOrder()
        {
            using (OrderExecutionService.OnOrderError.Subscribe(error => NotificationService.ShowNotification(new Notification(LocalizationResources.MessageCaptionError, error.Message))))
            {
                OrderExecutionService.SendReplaceOrder(Entry, _ticketNo, _clientOrderId);
            }

            OnClose?.Invoke();
        }
    }
}
