/*
 * Runs the order entry plus ticket. Separate Buy and Sell entries hold each side's price and
 * amount, while every other order field comes from the order execution component's entry. It also
 * shows the current account's available buying power and follows account switches.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Linq;
using System.Windows.Input;

using DradaLix.Platform.Crypto.Management;
using DradaLix.Platform.Crypto.Market;
using DradaLix.Platform.Crypto.Models.ExecutionData;
using DradaLix.Shared;

using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.OrderEntryPlusView
{
    /// <summary>
    /// The exchange, TIF and type are the ticket entry's; the price and amount of each side are
    /// its own entry's.
    /// </summary>
    [Export(typeof(ICryptoOrderEntryPlusViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoOrderEntryPlusViewModel : CryptoTicketViewModelBase, ICryptoOrderEntryPlusViewModel
    {
        [ImportingConstructor]
        public CryptoOrderEntryPlusViewModel(CryptoMarketStockManager marketStockManager, CryptoOrderExecutionComponent orderExecutionComponent,
                                             CryptoAccountService accountService)
            : base(marketStockManager, orderExecutionComponent)
        {
            // Only Price and Shares of these two entries are read when an order is sent.
            BuyEntry = CryptoOrderEntryModel.Default;
            SellEntry = CryptoOrderEntryModel.Default;

            // Each command pairs one side's entry with its own side value.
            BuyCommand = ReactiveCommand.Create(() => SendOrder(BuyEntry, CryptoOrderSide.Buy));
            SellCommand = ReactiveCommand.Create(() => SendOrder(SellEntry, CryptoOrderSide.Sell));

            // StartWith supplies the current account at once, so buying power shows before any
            // switch; Switch drops the previous account's AvailableBp stream when a new account
            // arrives, so only the current account writes the value. A null account is skipped and
            // the last value stays.
            Subscriptions.Add(accountService.CurrentAccountChanged
                                            .StartWith(accountService.CurrentAccount)
                                            .Where(account => account != null)
                                            .Select(account => account.WhenAnyValue(record => record.AvailableBp))
                                            .Switch()
                                            .Subscribe(buyingPower => AvailableBuyingPower = buyingPower));
        }

        public CryptoOrderEntryModel BuyEntry { get; }

        public CryptoOrderEntryModel SellEntry { get; }

        [Reactive]
        public decimal AvailableBuyingPower { get; private set; }

        public ICommand BuyCommand { get; }

        public ICommand SellCommand { get; }

        private void SendOrder(CryptoOrderEntryModel sideEntry, CryptoOrderSide side)
        {
            // The order copies the ticket entry with the requested side, then takes the side
            // entry's price and amount; e.g. with a Limit ticket and a Sell entry of price 2.5 and
            // amount 10, a Limit sell of 10 at 2.5 is sent.
            var order = CryptoOrderExecutionComponent.CopyEntry(OrderExecutionComponent.Entry, side);
            order.Price = sideEntry.Price;
            order.Shares = sideEntry.Shares;

            OrderExecutionComponent.SendOrder(order);
        }
    }
}
