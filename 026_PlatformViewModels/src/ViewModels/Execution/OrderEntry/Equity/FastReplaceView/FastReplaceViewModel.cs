namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.FastReplaceView
{
    using System;
    using System.ComponentModel.Composition;
    using System.Windows.Input;

    using DradaLix.Platform.Equity.Execution;
    using DradaLix.Platform.Equity.Models.ExecutionData;
    using DradaLix.Platform.Models;

    using Platform.Shared.Services;

    using ReactiveUI;
    using ReactiveUI.Fody.Helpers;

    using LocalizationResources = Platform.Localization.Properties.Resources;

    [Export(typeof(IFastReplaceViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FastReplaceViewModel : ReactiveObject, IFastReplaceViewModel
    {
        private long _ticketNo;

        private string _clientOrderId;

        [ImportingConstructor]
        public FastReplaceViewModel(EquityOrderExecutionService orderExecutionService, INotificationService notificationService)
        {
            OrderExecutionService = orderExecutionService;
            NotificationService = notificationService;
            Entry = EquityOrderEntryModel.Default;
            ReplaceCommand = ReactiveCommand.Create(ReplaceOrder);
        }

        public event Action OnShow;

        public event Action OnClose;

        private EquityOrderExecutionService OrderExecutionService { get; }

        private INotificationService NotificationService { get; }

        [Reactive]
        public EquityOrderEntryModel Entry { get; private set; }

        public ICommand ReplaceCommand { get; }

        public void Show(EquityPendingOrderRecord pendingOrder)
        {
            _ticketNo = pendingOrder.TicketNo;
            _clientOrderId = pendingOrder.ClientOrderId;

            Entry = new EquityOrderEntryModel
            {
                AccountName = pendingOrder.AccountName,
                Symbol = pendingOrder.Symbol,
                Destination = pendingOrder.Route,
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
