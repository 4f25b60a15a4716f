namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.OrderEntryPlusView
{
    using System.ComponentModel.Composition;
    using System.Windows.Input;

    using DradaLix.Platform.Crypto.Market;
    using DradaLix.Platform.Crypto.Models.ExecutionData;
    using DradaLix.Shared;

    using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto;

    using ReactiveUI;

    /// <summary>
    /// The exchange, TIF and type are the ticket entry's; the price and amount of each side are
    /// its own entry's.
    /// </summary>
    [Export(typeof(ICryptoOrderEntryPlusViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoOrderEntryPlusViewModel : CryptoTicketViewModelBase, ICryptoOrderEntryPlusViewModel
    {
        [ImportingConstructor]
        public CryptoOrderEntryPlusViewModel(CryptoMarketStockManager marketStockManager, CryptoOrderExecutionComponent orderExecutionComponent)
            : base(marketStockManager, orderExecutionComponent)
        {
            BuyEntry = CryptoOrderEntryModel.Default;
            SellEntry = CryptoOrderEntryModel.Default;

            BuyCommand = ReactiveCommand.Create(() => SendOrder(BuyEntry, CryptoOrderSide.Buy));
            SellCommand = ReactiveCommand.Create(() => SendOrder(SellEntry, CryptoOrderSide.Sell));
        }

        public CryptoOrderEntryModel BuyEntry { get; }

        public CryptoOrderEntryModel SellEntry { get; }

        public ICommand BuyCommand { get; }

        public ICommand SellCommand { get; }

        private void SendOrder(CryptoOrderEntryModel sideEntry, CryptoOrderSide side)
        {
            var order = CryptoOrderExecutionComponent.CopyEntry(OrderExecutionComponent.Entry, side);
            order.Price = sideEntry.Price;
            order.Shares = sideEntry.Shares;

            OrderExecutionComponent.SendOrder(order);
        }
    }
}
