/*
 * Gives an equity ticket its editable order entry and wires that entry to
 * EquityOrderExecutionService through OrderExecutionComponentBase. The base receives the default
 * entry, CopyEntry for turning the entry into an order of one side, the send action, the
 * ClientOrderId of each new order, each error's ClientOrderId and Message, the linked account
 * names and the current account's routes. The constructor clears the symbol and fills the account
 * from the current account, and later from account changes while it stays empty. When the routes
 * change, an entry with no destination takes the first route.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Linq;

using DynamicData;

using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Management;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Equity.Utility;
using DradaLix.Shared;

using Platform.Shared.Services;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.Level2OrderEntryView;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity
{
    /// <summary>
    /// The equity order entry of a widget: the entry the user fills in (account, symbol, route,
    /// TIF, type, shares, prices) and its Buy and Sell, which send it through
    /// EquityOrderExecutionService.
    /// </summary>
    [Export(typeof(EquityOrderExecutionComponent))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EquityOrderExecutionComponent : OrderExecutionComponentBase<EquityOrderEntryModel, EquityOrderSide>, ILevel2OrderExecutionComponent
    {
        #region Constructors

        /// <summary>
        /// Each import gets its own component, since the part is NonShared, so every ticket edits a
        /// separate entry; Buy and Sell are the two side values handed to the base.
        /// </summary>
        [ImportingConstructor]
        public EquityOrderExecutionComponent(EquityOrderExecutionService orderExecutionService, AccountService accountService,
                                             RoutesManager routesManager, INotificationService notificationService)
            : base(EquityOrderEntryModel.Default, CopyEntry, EquityOrderSide.Buy, EquityOrderSide.Sell, orderExecutionService.SendOrder,
                   orderExecutionService.OnNewOrder.Select(newOrder => newOrder.ClientOrderId),
                   orderExecutionService.OnOrderError.Select(error => (error.ClientOrderId, error.Message)),
                   accountService.LinkedAccounts.Connect().Transform(account => account.AccountName), routesManager.CurrentAccountAvailableRoutes, notificationService)
        {
            // The symbol starts as an empty string, whatever the default entry held.
            Entry.Symbol = string.Empty;
            // With no current account the name stays null until the subscription below supplies
            // one.
            Entry.AccountName = accountService.CurrentAccount?.AccountName;

            // Fills the account only while the entry's name is empty, so later account switches
            // leave a chosen account alone. Null accounts are skipped.
            Subscriptions.Add(accountService.CurrentAccountChanged
                                            .Where(account => account != null && string.IsNullOrEmpty(Entry.AccountName))
                                            .Subscribe(account => Entry.AccountName = account.AccountName));
        }

        #endregion

        #region Properties

        /// <summary>
        /// A fixed four order types, in this order, rather than every EquityOrderType value.
        /// </summary>
        public IEnumerable<EquityOrderType> OrderTypes { get; } = new[] { EquityOrderType.Market, EquityOrderType.Limit, EquityOrderType.Stop, EquityOrderType.StopLimit };

        /// <summary>
        /// Every EquityTimeInForce value, listed once per instance.
        /// </summary>
        public IEnumerable<EquityTimeInForce> TimesInForce { get; } = Enum.GetValues(typeof(EquityTimeInForce)).Cast<EquityTimeInForce>().ToList();

        #endregion

        #region Methods

        /// <summary>
        /// The order an entry describes, on the side, apart from the entry the user goes on
        /// editing.
        /// </summary>
        public static EquityOrderEntryModel CopyEntry(EquityOrderEntryModel entry, EquityOrderSide side)
        {
            // A new model, so later edits to the entry don't reach an order already built; the
            // side comes from the argument, never from entry.OrderSide.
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

        /// <summary>
        /// An entry with no route takes the account's first.
        /// </summary>
        protected override void OnRoutesChanged()
        {
            // Only an empty destination is filled, and only when routes exist; e.g. routes A and B
            // with no destination set A, while a destination already chosen stays even if the new
            // list lacks it.
            if (string.IsNullOrEmpty(Entry.Destination) && Routes.Count > 0)
            {
                Entry.Destination = Routes[0];
            }
        }

        #endregion
    }
}
