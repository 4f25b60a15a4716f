/*
 * After the constructor registers a NotificationRecorder and starts the session, most tests log in
 * and wait until the equity or crypto market requests service reports IsAvailable. They then set a
 * symbol and poll until the server's data fills the view model. Two tests need no server: one
 * fills a crypto tape cache directly, and one checks that a colour added in the level 2 settings
 * survives a DataContractSerializer round trip of the exported widget settings. Symbols entered in
 * lower case or with spaces are expected to come out trimmed and upper-cased.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

using DradaLix.Platform.Crypto.Market;
using DradaLix.Platform.Crypto.Models.MarketData.TimeAndSale;
using DradaLix.Platform.Crypto.Utility;
using DradaLix.Platform.Equity.Enums;
using DradaLix.Platform.Equity.Market;
using DradaLix.Platform.Models;

using global::Platform.Shared.Managers;
using global::Platform.Shared.Services;
using global::Platform.Shared.Settings.Market;
using global::Platform.Tests.PlatformCore;
using global::Platform.ViewModels.ViewModels.Market.Crypto.OrderBook;
using global::Platform.ViewModels.ViewModels.Market.Equity.BoardView;
using global::Platform.ViewModels.ViewModels.Market.Equity.Level2;
using global::Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale.Default;

using Xunit;

namespace Platform.Tests.MarketViewModels
{
    /// <summary>
    /// The market data view models as the views get them: from the program's container
    /// (CompositionContainerManager), after PlatformTradingSession.StartSession and a login against
    /// the trading server stand-in, started here on a free loopback port; a symbol set on a view
    /// model is subscribed through the market requests services.
    /// </summary>
    [Collection(ContainerCollection.Name)]
    public sealed class MarketViewModelsTests : ContainerTests
    {
        public MarketViewModelsTests()
        {
            // Registered before the session starts; these tests do not check notifications.
            CompositionContainerManager.Instance.ComposeExportedValue<INotificationService>(new NotificationRecorder());
            this.TradingSession.StartSession();
        }

        [Fact]
        public async Task TheLevel2BookFillsForItsSymbolAndAnAskPriceClickSetsTheOrderPrice()
        {
            await this.LoginAsync();
            // Symbols are subscribed through this service, so each test waits for it before
            // setting a symbol.
            await WaitUntil(() => Get<IEquityMarketRequestsService>().IsAvailable);
            var level2 = Get<ILevel2ViewModel>();

            // Given in lower case; the order entry below shows it upper-cased.
            level2.ChangeSymbol("nvda");
            // At least two levels per side, so asks[1] exists and the order checks compare more
            // than one price.
            await WaitUntil(() => level2.BidRecords.Count > 1 && level2.AskRecords.Count > 1);

            Assert.Equal("NVDA", level2.Level2OrderExecutionComponent.Entry.Symbol);
            var bids = level2.BidRecords.ToArray();
            var asks = level2.AskRecords.ToArray();
            Assert.All(bids.Concat(asks), level => Assert.Equal("NVDA", level.Symbol));
            // Each side shows its best price first.
            Assert.Equal(bids.OrderByDescending(level => level.Price).Select(level => level.Price), bids.Select(level => level.Price));
            Assert.Equal(asks.OrderBy(level => level.Price).Select(level => level.Price), asks.Select(level => level.Price));
            // The best bid is below the best ask, so the book is not crossed.
            Assert.True(bids[0].Price < asks[0].Price);

            var askPrice = asks[1].Price;
            // Clicking a price in the book copies it into the level 2 order entry.
            level2.SetPriceToOrderEntry(askPrice);

            Assert.Equal(askPrice, level2.Level2OrderExecutionComponent.Entry.Price);
        }

        [Fact]
        public async Task TheTimeAndSalesShowsPrintsOfItsSymbolAndFilteredToQuotesNoPrints()
        {
            await this.LoginAsync();
            await WaitUntil(() => Get<IEquityMarketRequestsService>().IsAvailable);
            var timeAndSales = Get<ITimeAndSaleViewModel>();

            timeAndSales.ChangeSymbol("MSFT");
            // Waits for a trade print, so the quote filter that follows has something to remove.
            await WaitUntil(() => timeAndSales.Records.ToArray().Any(record => record.RecordType == TimeAndSaleRecordType.Trade));
            Assert.All(timeAndSales.Records.ToArray(), record => Assert.Equal("MSFT", record.Symbol));

            // The asserts after this run without waiting, so setting the filter must store it in
            // the settings and update Records at once.
            timeAndSales.SetFilterType(TimeAndSaleRecordType.Quote);

            Assert.Equal(TimeAndSaleRecordType.Quote, timeAndSales.Settings.FilterType);
            var quotes = timeAndSales.Records.ToArray();
            Assert.NotEmpty(quotes);
            Assert.DoesNotContain(quotes, record => record.RecordType == TimeAndSaleRecordType.Trade);
        }

        /// <summary>
        /// The tape of a crypto symbol keeps its newest thousand prints.
        /// </summary>
        [Fact]
        public async Task TheCryptoTapeKeepsItsNewestThousandPrints()
        {
            // Created directly rather than taken from the container, and needs no server.
            using var tape = new CryptoTimeAndSaleCache();

            // Adds 1005 prints priced 1 to 1005, five more than the tape keeps.
            foreach (var price in Enumerable.Range(1, 1005))
            {
                tape.AddTnsRecord(new CryptoTimeAndSaleRecordModel { Price = price });
            }

            // The records are applied asynchronously, so the test waits until the newest print,
            // priced 1005, is last.
            await WaitUntil(() => tape.TnSRecords.Items.LastOrDefault()?.Price == 1005);
            // The five oldest prints, priced 1 to 5, are dropped. Range(6, 1000) counts 1000
            // values from 6 to 1005, in arrival order.
            Assert.Equal(Enumerable.Range(6, 1000).Select(price => (decimal)price), tape.TnSRecords.Items.Select(print => print.Price));
        }

        /// <summary>
        /// The colour list's rows carry the grid's columns and are saved with the widget.
        /// </summary>
        [Fact]
        public void AnMmidColourAddedInTheLevel2SettingsIsARowOfTheWidgetsSettings()
        {
            // No login here: the settings work without a server.
            var level2 = Get<ILevel2ViewModel>();
            var settings = (Level2SettingsViewModel)Get<ILevel2SettingsViewModel>();
            level2.AddComponent(settings);

            // The name has padding and is in lower case; the saved row holds it trimmed and
            // upper-cased.
            settings.MmidName = " arca ";
            settings.BackgroundColor = "Red";
            settings.ForegroundColor = "White";
            // Execute returns an observable that does nothing until it is subscribed, so Subscribe
            // is what runs the command.
            settings.AddMmidColorCommand.Execute().Subscribe();

            var saved = new DataContractSerializer(typeof(Level2WidgetSettingsModel));
            using var stream = new MemoryStream();
            // A write and read through DataContractSerializer, as the widget's settings would be
            // saved, shows the row is part of the exported model.
            saved.WriteObject(stream, level2.ExportSettings());
            stream.Position = 0;
            var row = ((Level2WidgetSettingsModel)saved.ReadObject(stream)).MmidListSettings.MmidColors.Single();
            Assert.Equal(("ARCA", "Red", "White"), (row.Mmid, row.BackgroundColor, row.ForegroundColor));
        }

        [Fact]
        public async Task TheBoardAddsAndRemovesSymbols()
        {
            await this.LoginAsync();
            await WaitUntil(() => Get<IEquityMarketRequestsService>().IsAvailable);
            var board = Get<IBoardViewModel>();

            // The input holds a padded lower-case name, an empty string and a duplicate. The board
            // keeps one trimmed, upper-cased record for each non-empty symbol.
            board.SubscribeOnSymbols(new List<string> { "AAPL", " ibm ", string.Empty, "AAPL" });
            // ChangeSymbol adds the symbol to the board and also makes it the Stock in the
            // settings.
            board.ChangeSymbol("TSLA");

            // Checked without waiting, so subscribing must add the records at once. Sorting makes
            // the check independent of the records' order.
            Assert.Equal(new[] { "AAPL", "IBM", "TSLA" }, board.BoardViewRecords.Select(record => record.Symbol).OrderBy(symbol => symbol));
            Assert.Equal("TSLA", board.Settings.Stock);
            // Last > 0 on every record shows that quotes have arrived for all three symbols.
            await WaitUntil(() => board.BoardViewRecords.ToArray().All(record => record.Last > 0));

            board.RemoveRecord(board.BoardViewRecords.Single(record => record.Symbol == "AAPL"));

            Assert.Equal(new[] { "IBM", "TSLA" }, board.BoardViewRecords.Select(record => record.Symbol).OrderBy(symbol => symbol));
            // The removed symbol also leaves the saved symbol list.
            Assert.Equal(new[] { "IBM", "TSLA" }, board.Settings.Symbols.OrderBy(symbol => symbol));
            // Removing the record also removes the stock from the stock manager.
            Assert.Null(Get<EquityMarketStockManager>().GetStock("AAPL"));
        }

        [Fact]
        public async Task TheCryptoOrderBookShowsTheServersBook()
        {
            await this.LoginAsync();
            await WaitUntil(() => Get<CryptoMarketRequestsService>().IsAvailable);
            var orderBook = Get<ICryptoOrderBookViewModel>();

            orderBook.ChangeSymbol("BTCUSD");
            await WaitUntil(() => orderBook.BidRecords.Count > 1 && orderBook.AskRecords.Count > 1);

            // The levels are those the server sent for the symbol (its stock processor's book), best
            // price first on each side.
            var stock = Get<CryptoMarketStockManager>().GetStock(new StockInfo("BTCUSD", string.Empty));
            // Both lists update asynchronously, so the test polls until the view model's levels
            // equal the cache's levels sorted best first: bids descending, asks ascending.
            await WaitUntil(() => stock.OrderBookCache.BidRecords.Items.OrderByDescending(level => level.Price).SequenceEqual(orderBook.BidRecords.ToArray())
                                  && stock.OrderBookCache.AskRecords.Items.OrderBy(level => level.Price).SequenceEqual(orderBook.AskRecords.ToArray()));
            // Index 0 is the best ask because the asks are sorted ascending.
            var bestAsk = orderBook.AskRecords.ToArray()[0].Price;
            Assert.True(orderBook.BidRecords.ToArray()[0].Price < bestAsk);

            // The best ask price goes into the order book's order entry, along with its symbol.
            orderBook.SetPriceToOrderEntry(bestAsk);

            Assert.Equal(bestAsk, orderBook.OrderBookOrderExecutionComponent.Entry.Price);
            Assert.Equal("BTCUSD", orderBook.OrderBookOrderExecutionComponent.Entry.Symbol);
        }
    }
}
