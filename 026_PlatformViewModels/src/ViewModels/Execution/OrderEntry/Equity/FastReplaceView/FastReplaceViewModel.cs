namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.FastReplaceView
{
    using System;
    using System.ComponentModel.Composition;
    using System.Windows.Input;

    using DradaLix.Platform.Equity.Execution;
    using DradaLix.Platform.Equity.Models.ExecutionData;

    using ReactiveUI;
    using ReactiveUI.Fody.Helpers;

    [Export(typeof(IFastReplaceViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FastReplaceViewModel : ReactiveObject, IFastReplaceViewModel
    {
        private long _ticketNo;

        private string _clientOrderId;

        [ImportingConstructor]
        public FastReplaceViewModel(EquityOrderExecutionService orderExecutionService)
        {
            OrderExecutionService = orderExecutionService;
            Entry = EquityOrderEntryModel.Default;
            ReplaceCommand = ReactiveCommand.Create(ReplaceOrder);
        }

        public event Action OnShow;

        public event Action OnClose;

        private EquityOrderExecutionService OrderExecutionService { get; }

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

        public void ReplaceOrder()
        {
            OrderExecutionService.SendReplaceOrder(Entry, _ticketNo, _clientOrderId);

            OnClose?.Invoke();
        }
    }
}
