/*
 * Keeps a cache of coins keyed by symbol and binds it to Tickers on the UI thread. The feed is
 * read at once and then on a timer, one read at a time, and each result is merged into the cache
 * by symbol; coins are never removed. Favorites flow both ways: any change to a coin's IsFavorite
 * rewrites the settings' favorite list. Imported settings mark listed coins as favorites or add
 * coins for favorite symbols not yet listed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using System.Threading.Tasks;

using DynamicData;
using DynamicData.Binding;

using DradaLix.Platform.Crypto.Models;
using DradaLix.Platform.Shared;

using Newtonsoft.Json;

using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

using ReactiveUI;

namespace Platform.ViewModels.ViewModels.Utility.Tickers
{
    /// <summary>
    /// The tickers widget. The coin list is read from the tickers feed (ServersConfig.TickersFeedUrl,
    /// a JSON array of coins) at start and every FeedRefreshIntervalMinutes; a refresh updates the
    /// coins already listed, so the favorites the user marked (kept in the settings) stay marked.
    /// </summary>
    [Export(typeof(ITickersViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TickersViewModel : ViewModelBase<TickersSettingsModel>, ITickersViewModel
    {
        #region Fields

        private readonly HttpClient _httpClient = new HttpClient();

        /// <summary>
        /// Keyed by Symbol, so each symbol is listed once and a later entry with the same symbol is
        /// merged into the listed coin.
        /// </summary>
        private readonly SourceCache<CryptoCoin, string> _coins = new SourceCache<CryptoCoin, string>(coin => coin.Symbol);

        private readonly ReadOnlyObservableCollection<CryptoCoin> _tickers;

        #endregion

        #region Constructors

        [ImportingConstructor]
        public TickersViewModel(ServersConfig serversConfig)
        {
            ServersConfig = serversConfig;

            // Bound on the main thread scheduler, so Tickers changes on the UI thread whatever
            // thread the feed is read on.
            Subscriptions.Add(_coins.Connect()
                                    .ObserveOn(RxApp.MainThreadScheduler)
                                    .Bind(out _tickers)
                                    .Subscribe());

            // The false argument skips each coin's initial value, so only real IsFavorite changes
            // fire. Each change rebuilds the whole favorite list from the cache's current items.
            Subscriptions.Add(_coins.Connect()
                                    .WhenPropertyChanged(coin => coin.IsFavorite, false)
                                    .Subscribe(_ => Settings.FavoriteSymbols = _coins.Items.Where(coin => coin.IsFavorite).Select(coin => coin.Symbol).ToList()));

            // With no interval set the feed is read once.
            var refreshes = serversConfig.FeedRefreshIntervalMinutes > 0
                                ? Observable.Timer(TimeSpan.Zero, TimeSpan.FromMinutes(serversConfig.FeedRefreshIntervalMinutes))
                                : Observable.Return(0L);

            // Concat runs the reads one after another, so a slow read delays the next instead of
            // overlapping it. With an interval of 5, reads start at once and then every 5 minutes.
            // A null result (no URL or a failed read) is dropped, and the list stays as it was.
            Subscriptions.Add(refreshes.Select(_ => Observable.FromAsync(ReadFeedAsync))
                                       .Concat()
                                       .Where(coins => coins != null)
                                       .Subscribe(UpdateCoins));
        }

        #endregion

        #region Properties

        private ServersConfig ServersConfig { get; }

        public ReadOnlyObservableCollection<CryptoCoin> Tickers => _tickers;

        #endregion

        #region Methods

        public override void Dispose()
        {
            // The base runs first, then the cache and the HTTP client are disposed.
            base.Dispose();

            _coins.Dispose();
            _httpClient.Dispose();
        }

        /// <summary>
        /// A saved layout brings back the favorites.
        /// </summary>
        protected override void OnSettingsImported()
        {
            // Copied before the edit, so the loop reads a fixed set of symbols.
            var favorites = Settings.FavoriteSymbols.ToList();

            _coins.Edit(updater =>
            {
                foreach (var symbol in favorites)
                {
                    var coin = updater.Lookup(symbol);
                    if (coin.HasValue)
                    {
                        coin.Value.IsFavorite = true;
                    }
                    else
                    {
                        // A favorite not yet in the feed gets a coin built from true and its
                        // symbol, so it is listed at once. A later feed entry with that symbol is
                        // merged into this coin by UpdateCoins.
                        updater.AddOrUpdate(new CryptoCoin(true, symbol));
                    }
                }
            });
        }

        private async Task<List<CryptoCoin>> ReadFeedAsync()
        {
            // With no feed URL there is nothing to read; the null is filtered out before
            // UpdateCoins.
            if (string.IsNullOrEmpty(ServersConfig.TickersFeedUrl))
            {
                return null;
            }

            try
            {
                // Any failure, whether the request or the JSON, is written to the console and
                // gives null. An empty array gives an empty list, which changes nothing.
                return JsonConvert.DeserializeObject<List<CryptoCoin>>(await _httpClient.GetStringAsync(ServersConfig.TickersFeedUrl));
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                return null;
            }
        }

        private void UpdateCoins(List<CryptoCoin> coins)
        {
            _coins.Edit(updater =>
            {
                // Entries without a symbol are skipped, since the cache cannot key them. A listed
                // coin is updated in place, keeping the object the UI and the favorite flag refer
                // to. A new symbol is added as is.
                foreach (var coin in coins.Where(coin => !string.IsNullOrEmpty(coin.Symbol)))
                {
                    var listed = updater.Lookup(coin.Symbol);
                    if (listed.HasValue)
                    {
                        listed.Value.Update(coin);
                    }
                    else
                    {
                        updater.AddOrUpdate(coin);
                    }
                }
            });
        }

        #endregion
    }
}
