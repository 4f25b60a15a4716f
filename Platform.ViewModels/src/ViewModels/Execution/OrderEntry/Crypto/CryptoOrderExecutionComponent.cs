/*
 * Gives a crypto ticket its editable order entry and wires that entry to
 * CryptoOrderExecutionService through OrderExecutionComponentBase. The base receives the default
 * entry, CopyEntry for turning the entry into an order of one side, the send action, the
 * ClientOrderId of each new order, each error's ClientOrderId and Message, the linked account
 * names and the current account's routes. The constructor fills the entry's account from the
 * current account and, while it stays empty, from later account changes. Tickets call ChangeStock
 * whenever their symbol changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Linq;

using DynamicData;

using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Crypto.Management;
using DradaLix.Platform.Crypto.Models.ExecutionData;
using DradaLix.Platform.Crypto.Utility;
using DradaLix.Platform.Models;
using DradaLix.Shared;

using Platform.Shared.Services;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.OrderBookOrderEntry;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto
{
    /// <summary>
    /// The crypto order entry of a widget: the entry the user fills in (account, symbol, exchange,
    /// TIF, type, amount, prices) and its Buy and Sell, which send it through
    /// CryptoOrderExecutionService.
    /// </summary>
    [Export(typeof(CryptoOrderExecutionComponent))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoOrderExecutionComponent : OrderExecutionComponentBase<CryptoOrderEntryModel, CryptoOrderSide>, IOrderBookOrderExecutionComponent
    {
        #region Constructors

        /// <summary>
        /// Each import gets its own component, since the part is NonShared, so every ticket edits a
        /// separate entry; Buy and Sell are the two side values handed to the base.
        /// </summary>
        [ImportingConstructor]
        public CryptoOrderExecutionComponent(CryptoOrderExecutionService orderExecutionService, CryptoAccountService accountService,
                                             CryptoRoutesManager routesManager, INotificationService notificationService)
            : base(CryptoOrderEntryModel.Default, CopyEntry, CryptoOrderSide.Buy, CryptoOrderSide.Sell, orderExecutionService.SendOrder,
                   orderExecutionService.OnNewOrder.Select(newOrder => newOrder.ClientOrderId),
                   orderExecutionService.OnOrderError.Select(error => (error.ClientOrderId, error.Message)),
                   accountService.LinkedAccounts.Connect().Transform(account => account.AccountName), routesManager.CurrentAccountAvailableRoutes, notificationService)
        {
            // With no current account the name stays null until the subscription below supplies
            // one.
            Entry.AccountName = accountService.CurrentAccount?.AccountName;

            // Fills the account only while the entry's name is empty: once a name is set, here or
            // by the user, later account switches leave it alone. Null accounts are skipped.
            Subscriptions.Add(accountService.CurrentAccountChanged
                                            .Where(account => account != null && string.IsNullOrEmpty(Entry.AccountName))
                                            .Subscribe(account => Entry.AccountName = account.AccountName));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Every CryptoOrderType value, listed once per instance.
        /// </summary>
        public IEnumerable<CryptoOrderType> OrderTypes { get; } = Enum.GetValues(typeof(CryptoOrderType)).Cast<CryptoOrderType>().ToList();

        /// <summary>
        /// Every CryptoTimeInForce value, listed once per instance.
        /// </summary>
        public IEnumerable<CryptoTimeInForce> TimesInForce { get; } = Enum.GetValues(typeof(CryptoTimeInForce)).Cast<CryptoTimeInForce>().ToList();

        #endregion

        #region Methods

        /// <summary>
        /// Makes the symbol (and its exchange, when it has one) the entry's.
        /// </summary>
        public void ChangeStock(StockInfo stock)
        {
            Entry.Symbol = stock.Symbol;
            // A stock with no exchange keeps whatever exchange the entry already had, so switching
            // to such a symbol leaves the previous exchange in place.
            if (!string.IsNullOrEmpty(stock.Exchange))
            {
                Entry.Exchange = stock.Exchange;
            }
        }

        /// <summary>
        /// The order an entry describes, on the side, apart from the entry the user goes on
        /// editing.
        /// </summary>
        public static CryptoOrderEntryModel CopyEntry(CryptoOrderEntryModel entry, CryptoOrderSide side)
        {
            // A new model, so later edits to the entry don't reach an order already built; the
            // side comes from the argument, never from entry.OrderSide.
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

        #endregion
    }
}
