/*
 * Drives the equity and crypto order entry, blotter, pendings, locate and slot view models the way
 * their views do. Each one is resolved from the shared container after StartSession, and most
 * tests log in first. Orders go from a ticket's BuyCommand or a pop-up to the server. Results are
 * awaited in the orders, positions, pendings and activity lists, using WaitUntil polls because
 * updates arrive asynchronously. Refusals are read from the recorded notifications. Two helpers
 * wait until a Level1 ticket has an account and a route, or until the equity routes manager offers
 * more than one route.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Crypto.Management;
using DradaLix.Platform.Crypto.Utility;
using DradaLix.Platform.Enums;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Shared;

using global::Platform.Shared.Managers;
using global::Platform.Shared.Messages;
using global::Platform.Shared.Models;
using global::Platform.Shared.Services;
using global::Platform.Tests.PlatformCore;
using global::Platform.Tests.Shell;
using global::Platform.ViewModels.ViewModels.Base;
using global::Platform.ViewModels.ViewModels.Execution.Activity;
using global::Platform.ViewModels.ViewModels.Execution.Locate;
using global::Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.FastReplaceView;
using global::Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.OrderEntryPlusView;
using global::Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.OrderEntryView;
using global::Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.FastOrderView;
using global::Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.FastReplaceView;
using global::Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.OrderEntryView;
using global::Platform.ViewModels.ViewModels.Execution.Orders;
using global::Platform.ViewModels.ViewModels.Execution.Pendings;
using global::Platform.ViewModels.ViewModels.Execution.Positions;
using global::Platform.ViewModels.ViewModels.Market.Equity.Level2;
using global::Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale.Default;
using global::Platform.ViewModels.ViewModels.Utility.Slots;

using ReactiveUI;

using Xunit;

namespace Platform.Tests.ViewModels
{
    /// <summary>
    /// The order entry and blotter view models as the views get them: from the program's container
    /// (CompositionContainerManager), after PlatformTradingSession.StartSession and a login against
    /// the trading server stand-in, started here on a free loopback port.
    /// </summary>
    [Collection(ContainerCollection.Name)]
    public sealed class ExecutionViewModelsTests : ContainerTests
    {
        /// <summary>
        /// The account the server gives the test user; tests use it to recognise equity activity
        /// and to fill entries by hand.
        /// </summary>
        private const string EquityAccount = "EQ-TRADER";

        /// <summary>
        /// Only INotificationService is replaced here, so refusals and rejects can be asserted by
        /// their text and caption.
        /// </summary>
        private readonly NotificationRecorder notifications = new NotificationRecorder();

        public ExecutionViewModelsTests()
        {
            // Registered before StartSession so that the services composed afterwards use the
            // recorder.
            CompositionContainerManager.Instance.ComposeExportedValue<INotificationService>(this.notifications);
            this.TradingSession.StartSession();
        }

        [Fact]
        public async Task TheLevel1TicketsLimitBuyShowsInTheOrdersAsAPositionAndInTheEquityActivityOnly()
        {
            await this.LoginAsync();
            var orders = Get<EquityOrdersViewModel>();
            var positions = Get<EquityPositionsViewModel>();
            var activity = Get<ActivityViewModel<EquityActivityService>>();
            var cryptoActivity = Get<ActivityViewModel<CryptoActivityService>>();
            // The ticket is ready to send only once its entry has the account and a destination;
            // the helper waits for both.
            var ticket = await this.OpenLevel1TicketAsync("AAPL");

            // The test expects a limit of 1000 to fill. This differs from the limit of 1 used
            // below, which rests as a pending order.
            ticket.OrderEntryOrderExecutionComponent.Entry.Price = 1000;
            ticket.OrderEntryOrderExecutionComponent.Entry.Shares = 10;
            ticket.OrderEntryOrderExecutionComponent.BuyCommand.Execute(null);

            // ToArray takes a snapshot, so the collection can change on another thread while it is
            // searched.
            await WaitUntil(() => orders.Records.ToArray().Any(order => order.Symbol == "AAPL" && order.Side == EquityOrderSide.Buy && order.Status == OrderStatus.Filled));
            await WaitUntil(() => positions.Positions.ToArray().Any(position => position.Symbol == "AAPL" && position.Shares == 10 && position.Side == EquityOrderSide.Buy));
            // A late login history replaces the log's equity entries with its own (013): any entry
            // of the account shows the equity log reached the view.
            await WaitUntil(() => activity.Records.ToArray().Any(record => record.AccountName == EquityAccount));
            // The equity order must not reach the crypto activity log.
            Assert.Empty(cryptoActivity.Records);
        }

        [Fact]
        public async Task TheCryptoTicketsLimitBuyShowsInTheOrdersAndThenAsAPosition()
        {
            await this.LoginAsync();
            var orders = Get<CryptoOrdersViewModel>();
            var positions = Get<CryptoPositionsViewModel>();
            var ticket = Get<ICryptoOrderEntryViewModel>();
            ticket.ChangeSymbol("BTCUSD");
            var entry = ticket.OrderExecutionComponent.Entry;
            // The crypto ticket is used only once it has an account and at least one crypto
            // default route; sending earlier could find the entry incomplete.
            await WaitUntil(() => !string.IsNullOrEmpty(entry.AccountName) && Get<CryptoRoutesManager>().CurrentRoutesConfiguration.DefaultRoutes.Count > 0);

            entry.Price = 70000;
            // Crypto sizes are decimal, so half a coin is a valid quantity.
            entry.Shares = 0.5m;
            ticket.OrderExecutionComponent.BuyCommand.Execute(null);

            await WaitUntil(() => orders.Records.ToArray().Any(order => order.Symbol == "BTCUSD" && order.Side == CryptoOrderSide.Buy && order.Status == OrderStatus.Filled));
            await WaitUntil(() => positions.Positions.ToArray().Any(position => position.Symbol == "BTCUSD" && position.Shares == 0.5m));

            // The grid's double-click (its view enabled by Activated) closes the clicked position.
            Assert.True(positions.Activated);
            positions.SelectedPosition = positions.Positions.ToArray().Single(position => position.Symbol == "BTCUSD");
            // Passing the selected position mirrors what the double-click sends to the command.
            positions.OpenDetailsCommand.Execute(positions.SelectedPosition);

            // The row stays in the list after closing, with zero shares, so Single still finds it.
            await WaitUntil(() => positions.Positions.ToArray().Single(position => position.Symbol == "BTCUSD").Shares == 0);
        }

        [Fact]
        public async Task TheCryptoTicketPlusShowsTheCurrentAccountsBuyingPower()
        {
            await this.LoginAsync();
            var ticket = Get<ICryptoOrderEntryPlusViewModel>();
            var accountService = Get<CryptoAccountService>();

            // This waits for a positive value first, so the next check cannot pass only because
            // both sides are still empty. With no account yet, the lifted comparison is false.
            await WaitUntil(() => accountService.CurrentAccount?.AvailableBp > 0);
            await WaitUntil(() => ticket.AvailableBuyingPower == accountService.CurrentAccount.AvailableBp);
        }

        /// <summary>
        /// No login is needed, because the filtering only changes view settings.
        /// </summary>
        [Fact]
        public void FilteringTheActivityByAnAccountHasTheGridReadTheViewsFilter()
        {
            var activity = Get<ActivityViewModel<EquityActivityService>>();
            // As ActivityView turns the account into the grid's filter.
            activity.ApplyFilter += account => activity.Settings.FilterString = $"[AccountName] = '{account}'";
            var changed = new List<string>();
            // Every raised property name is collected, so the test can check that the view was
            // told to re-read Settings.
            activity.PropertyChanged += (sender, args) => changed.Add(args.PropertyName);

            activity.FilterByAccount(EquityAccount);

            // The account is quoted inside the filter expression, for example [AccountName] =
            // 'EQ-TRADER'.
            Assert.Equal("[AccountName] = 'EQ-TRADER'", activity.Settings.FilterString);
            Assert.Contains(nameof(activity.Settings), changed);
        }

        [Fact]
        public async Task APendingOrderCancelsFromThePendings()
        {
            await this.LoginAsync();
            var orders = Get<EquityOrdersViewModel>();
            var pendings = Get<IPendingsViewModel>();
            var ticket = await this.OpenLevel1TicketAsync("MSFT");

            // A buy limit far below the market rests.
            ticket.OrderEntryOrderExecutionComponent.Entry.Price = 1;
            ticket.OrderEntryOrderExecutionComponent.Entry.Shares = 10;
            ticket.OrderEntryOrderExecutionComponent.BuyCommand.Execute(null);
            // The order must be listed as pending before it can be selected and cancelled.
            await WaitUntil(() => pendings.Pendings.ToArray().Any(pending => pending.Symbol == "MSFT"));

            pendings.SelectedPending = pendings.Pendings.ToArray().Single(pending => pending.Symbol == "MSFT");
            // The command acts on SelectedPending, so the selection must be set first.
            pendings.CancelPendingOrder();

            // Cxled is the cancelled status in the orders blotter.
            await WaitUntil(() => orders.Records.ToArray().Any(order => order.Symbol == "MSFT" && order.Status == OrderStatus.Cxled));
            // All passes once no MSFT pending is left, including when the list is empty.
            await WaitUntil(() => pendings.Pendings.ToArray().All(pending => pending.Symbol != "MSFT"));
        }

        [Fact]
        public async Task TheFastReplacePopUpLeavesOnePendingWithTheNewSizeAndPrice()
        {
            await this.LoginAsync();
            var pendings = Get<IPendingsViewModel>();
            // The view object is registered in the container, so ShowFastReplace finds it and sets
            // its ViewModel. This gives the test the pop-up's view model.
            var replaceView = new WidgetViewStandIn<IFastReplaceViewModel>();
            CompositionContainerManager.Instance.ComposeExportedValue<ReactiveUI.IViewFor<IFastReplaceViewModel>>(replaceView);
            var ticket = await this.OpenLevel1TicketAsync("MSFT");
            ticket.OrderEntryOrderExecutionComponent.Entry.Price = 1;
            ticket.OrderEntryOrderExecutionComponent.Entry.Shares = 30;
            ticket.OrderEntryOrderExecutionComponent.BuyCommand.Execute(null);
            await WaitUntil(() => pendings.Pendings.ToArray().Any(pending => pending.Symbol == "MSFT"));

            // As the pendings view's Fast replace item shows it for the selected pending.
            pendings.SelectedPending = pendings.Pendings.ToArray().Single(pending => pending.Symbol == "MSFT");
            pendings.ShowFastReplace();
            var fastReplace = replaceView.ViewModel;
            // The pop-up starts from the pending order's 30 shares.
            Assert.Equal(30, fastReplace.Entry.Shares);
            fastReplace.Entry.Shares = 25;
            fastReplace.Entry.Price = 2;
            fastReplace.ReplaceOrder();

            // The pending service's records are read directly, which gives the final state without
            // going through the view model.
            var records = Get<EquityPendingService>().Records;
            // The new price of 2 marks the moment the replace has taken effect.
            await WaitUntil(() => records.Items.Any(pending => pending.Symbol == "MSFT" && pending.EntryPrice == 2));
            // Single proves the replace left one MSFT pending instead of adding a second one; its
            // remaining shares are the new 25.
            Assert.Equal(25, Assert.Single(records.Items, pending => pending.Symbol == "MSFT").RemainShares);
        }

        [Fact]
        public async Task TheCryptoFastReplaceRefusesNoAmountBeforeCancelingTheWorkingOrder()
        {
            await this.LoginAsync();
            var ticket = Get<ICryptoOrderEntryViewModel>();
            ticket.ChangeSymbol("BTCUSD");
            var entry = ticket.OrderExecutionComponent.Entry;
            await WaitUntil(() => !string.IsNullOrEmpty(entry.AccountName) && Get<CryptoRoutesManager>().CurrentRoutesConfiguration.DefaultRoutes.Count > 0);
            entry.Price = 1;
            entry.Shares = 0.5m;
            ticket.OrderExecutionComponent.BuyCommand.Execute(null);
            var pendings = Get<CryptoPendingService>();
            // A limit of 1 rests, so exactly one pending record appears.
            await WaitUntil(() => pendings.Records.Count == 1);

            var fastReplace = Get<IFastCryptoReplaceViewModel>();
            fastReplace.Show(pendings.Records.Items.Single());
            // Zero shares must be refused by validation.
            fastReplace.Entry.Shares = 0;
            var cancels = 0;
            // The subscription counts cancels only while ReplaceOrder runs, because it is disposed
            // right after.
            using (Get<CryptoOrderExecutionService>().OnCancelOrder.Subscribe(_ => cancels++))
            {
                fastReplace.ReplaceOrder();
            }

            // No cancel was sent: the working order is untouched when validation refuses the
            // amount.
            Assert.Equal(0, cancels);
            // Single shows that the refusal is the only notification raised.
            Assert.Equal("Invalid Shares Count.", Assert.Single(this.notifications.Shown).Text);
        }

        /// <summary>
        /// Slots made in the Slots Manager are listed at its next opening; a row clicked in the
        /// orders (the message OrdersView sends) moves the widgets of the orders' slot only.
        /// </summary>
        [Fact]
        public async Task AnOrdersRowMovesTheWidgetsOfItsLinkedSlotOnly()
        {
            await this.LoginAsync();
            // One view model adds the two slots. The second instance created below lists them,
            // which shows they outlive the instance that made them.
            var slotsManager = new SlotsManagerViewModel();
            slotsManager.AddSlot(new SlotModel { Id = new RgbColor(255, 0, 0).GetRgbId(), Text = "LinkedSlot 0" });
            slotsManager.AddSlot(new SlotModel { Id = new RgbColor(0, 0, 255).GetRgbId(), Text = "LinkedSlot 1" });
            var slots = new SlotsManagerViewModel().Slots;
            // Empty always comes first, so the added slots sit at indexes 1 and 2.
            Assert.Equal(new[] { "Empty", "LinkedSlot 0", "LinkedSlot 1" }, slots.Select(slot => slot.Text));
            var orders = Get<EquityOrdersViewModel>();
            var level2 = Get<ILevel2ViewModel>();
            var timeAndSales = Get<ITimeAndSaleViewModel>();
            // Orders and Level2 share the first added slot; Time and Sales has the second one to
            // itself.
            orders.LinkedSlotId = slots[1].Id;
            ((ILinkedSlotViewModel)level2).LinkedSlotId = slots[1].Id;
            ((ILinkedSlotViewModel)timeAndSales).LinkedSlotId = slots[2].Id;
            var ticket = await this.OpenLevel1TicketAsync("IBM");
            ticket.OrderEntryOrderExecutionComponent.Entry.Price = 1000;
            ticket.OrderEntryOrderExecutionComponent.Entry.Shares = 1;
            ticket.OrderEntryOrderExecutionComponent.BuyCommand.Execute(null);
            await WaitUntil(() => orders.Records.ToArray().Any(order => order.Symbol == "IBM"));

            // The message carries the orders' slot id, as OrdersView sends it for a clicked row.
            MessageBus.Current.SendMessage(new EquityViewSymbolUpdateMessage(orders.Records.ToArray().First(order => order.Symbol == "IBM").Symbol, orders.LinkedSlotId, orders));
            await WaitUntil(() => level2.Stock.Symbol == "IBM");
            // Time and Sales is on another slot, so its symbol stays empty.
            Assert.Equal(string.Empty, timeAndSales.Stock.Symbol);

            ((ILinkedSlotViewModel)level2).LinkedSlotId = SlotsManager.EmptySlot.Id;
            MessageBus.Current.SendMessage(new EquityViewSymbolUpdateMessage("MSFT", slots[1].Id, orders));
            MessageBus.Current.SendMessage(new EquityViewSymbolUpdateMessage("AMD", slots[2].Id, orders));
            // Waiting on the later AMD message gives the earlier MSFT message time to act before
            // Level2 is checked.
            await WaitUntil(() => timeAndSales.Stock.Symbol == "AMD");
            Assert.Equal("IBM", level2.Stock.Symbol);
        }

        [Fact]
        public async Task AnAcceptedLocateOfferIsLocatedInTheLevel2()
        {
            await this.LoginAsync();
            var level2 = Get<ILevel2ViewModel>();
            // Level2 is put on TSLA first, so it has the symbol whose located shares are checked
            // below.
            level2.ChangeSymbol("TSLA");
            var locates = Get<ILocateOrdersViewModel>();
            await this.WaitForRoutesAsync();

            // A quote is requested for 500 shares; the same number is expected back as located and
            // executed.
            locates.RequestLocateQuote("TSLA", 500);
            await WaitUntil(() => locates.Records.Count == 1);
            locates.SelectedRecord = locates.Records.Single();
            locates.AcceptLocateOffer();

            // Level2 shows the accepted locate as located short shares.
            await WaitUntil(() => level2.ShortLocatedShares == 500);
            Assert.Equal(500, locates.Records.Single().LocateOrder.ExecutedShares);
        }

        [Fact]
        public async Task ClosingAPositionSendsTheOppositeOrder()
        {
            await this.LoginAsync();
            var orders = Get<EquityOrdersViewModel>();
            var positions = Get<EquityPositionsViewModel>();
            var ticket = await this.OpenLevel1TicketAsync("TSLA");
            ticket.OrderEntryOrderExecutionComponent.Entry.Price = 1000;
            ticket.OrderEntryOrderExecutionComponent.Entry.Shares = 20;
            ticket.OrderEntryOrderExecutionComponent.BuyCommand.Execute(null);
            // The 20-share long must exist before it can be selected and closed.
            await WaitUntil(() => positions.Positions.ToArray().Any(position => position.Symbol == "TSLA" && position.Shares == 20));

            positions.SelectedPosition = positions.Positions.ToArray().Single(position => position.Symbol == "TSLA");
            // The command closes SelectedPosition, so the selection must be set first.
            positions.ClosePosition();

            // A long position closes with a short sale of its shares (OppositeOrderSide).
            await WaitUntil(() => orders.Records.ToArray().Any(order => order.Symbol == "TSLA" && order.Side == EquityOrderSide.SellShort && order.EntryShares == 20));
            // The row remains in the list at zero shares once the closing order fills.
            await WaitUntil(() => positions.Positions.ToArray().Single(position => position.Symbol == "TSLA").Shares == 0);
        }

        [Fact]
        public async Task TheFastOrderPopUpSendsWithTheChosenRoute()
        {
            await this.LoginAsync();
            var orders = Get<EquityOrdersViewModel>();
            var fastOrder = Get<IFastOrderEntryViewModel>();
            await this.WaitForRoutesAsync();
            // The flags record that the pop-up raised both its show and close events during the
            // send.
            var shown = false;
            var closed = false;
            fastOrder.OnShow += () => shown = true;
            fastOrder.OnClose += () => closed = true;

            // The entry carries no destination; the route is set below from the pop-up's list.
            fastOrder.Show(new EquityOrderEntryModel
            {
                AccountName = EquityAccount,
                Symbol = "AMZN",
                OrderSide = EquityOrderSide.Buy,
                OrderType = EquityOrderType.Limit,
                Tif = EquityTimeInForce.Day,
                Shares = 5,
                Price = 1000
            });
            // The last route is taken, so that sending with the default first route would not pass
            // the check at the end.
            var route = fastOrder.RoutesToIterate.Last().Route;
            fastOrder.Entry.Destination = route;
            fastOrder.SendOrder();

            Assert.True(shown);
            Assert.True(closed);
            // This comparison depends on WaitForRoutesAsync having seen more than one route.
            Assert.NotEqual(fastOrder.RoutesToIterate.First().Route, route);
            await WaitUntil(() => orders.Records.ToArray().Any(order => order.Symbol == "AMZN" && order.Route == route));
        }

        [Fact]
        public async Task AnOrderWithNoSharesIsRefusedWithItsMessage()
        {
            await this.LoginAsync();
            var ticket = await this.OpenLevel1TicketAsync("IBM");

            ticket.OrderEntryOrderExecutionComponent.Entry.Price = 185;
            ticket.OrderEntryOrderExecutionComponent.Entry.Shares = 0;
            ticket.OrderEntryOrderExecutionComponent.BuyCommand.Execute(null);

            // Single shows that the order was refused before it was sent, with no other
            // notification.
            var refusal = Assert.Single(this.notifications.Shown);
            Assert.Equal("Invalid Shares Count.", refusal.Text);
            Assert.Equal(global::Platform.Localization.Properties.Resources.MessageCaptionError, refusal.Caption);
        }

        private async Task WaitForRoutesAsync()
        {
            var routesManager = Get<DradaLix.Platform.Equity.Utility.RoutesManager>();
            // More than one route is required, so route-switching tests can pick a route that
            // differs from the first.
            await WaitUntil(() => routesManager.CurrentAccountAvailableRoutes.Count > 1);
        }

        /// <summary>
        /// A Level1 ticket on the symbol, once its entry has the account and a route.
        /// </summary>
        private async Task<ILevel1ViewModel> OpenLevel1TicketAsync(string symbol)
        {
            // The symbol is changed on the resolved ticket. The waits below then cover the account
            // and destination filled in asynchronously.
            var ticket = Get<ILevel1ViewModel>();
            ticket.ChangeSymbol(symbol);

            var entry = ticket.OrderEntryOrderExecutionComponent.Entry;
            await WaitUntil(() => !string.IsNullOrEmpty(entry.AccountName) && !string.IsNullOrEmpty(entry.Destination));
            // The entry must already carry the requested symbol when it is handed back.
            Assert.Equal(symbol, entry.Symbol);

            return ticket;
        }
    }
}
