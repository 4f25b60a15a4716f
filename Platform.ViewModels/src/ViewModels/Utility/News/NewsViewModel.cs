/*
 * A timer, or one tick when no interval is set, drives ReadFeedsAsync, and each tick's read is
 * queued behind the previous one, so reads never overlap. A read fetches both feeds over the one
 * shared HttpClient and parses the XML. It keeps the item and entry elements whatever their
 * namespace. ReadFeedAsync returns null to mean "keep the current list", and the subscriber
 * applies the results on the UI thread. Dispose ends the ticks and then the client.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

using DradaLix.Platform.Shared;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Utility.News
{
    /// <summary>
    /// Reads the news feed (ServersConfig.NewsFeedUrl) and the events feed (EventsFeedUrl) when
    /// made and then every FeedRefreshIntervalMinutes. A feed is RSS (its items) or Atom (its
    /// entries); a feed that cannot be read keeps the items it showed.
    /// </summary>
    [Export(typeof(INewsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NewsViewModel : ReactiveObject, INewsViewModel
    {
        #region Fields

        private readonly HttpClient _httpClient = new HttpClient();

        private readonly IDisposable _subscription;

        #endregion

        #region Constructors

        [ImportingConstructor]
        public NewsViewModel(ServersConfig serversConfig)
        {
            ServersConfig = serversConfig;
            News = Array.Empty<NewsItemModel>();
            Events = Array.Empty<NewsItemModel>();

            // With no interval set the feeds are read once.
            var refreshes = serversConfig.FeedRefreshIntervalMinutes > 0
                                ? Observable.Timer(TimeSpan.Zero, TimeSpan.FromMinutes(serversConfig.FeedRefreshIntervalMinutes))
                                : Observable.Return(0L);

            // Concat subscribes to the next tick's read only when the last one completes.
            // ObserveOn moves the results to the UI thread, where the view sees the property
            // changes.
            _subscription = refreshes.Select(_ => Observable.FromAsync(ReadFeedsAsync))
                                     .Concat()
                                     .ObserveOn(RxApp.MainThreadScheduler)
                                     .Subscribe(feeds =>
                                     {
                                         // An unreadable feed gives null and keeps the list shown.
                                         // A feed read with no items gives an empty list and
                                         // clears it.
                                         News = feeds.News ?? News;
                                         Events = feeds.Events ?? Events;
                                     });
        }

        #endregion

        #region Properties

        public int Id { get; set; }

        [Reactive]
        public IReadOnlyList<NewsItemModel> News { get; private set; }

        [Reactive]
        public IReadOnlyList<NewsItemModel> Events { get; private set; }

        private ServersConfig ServersConfig { get; }

        #endregion

        #region Methods

        /// <summary>
        /// The widget keeps no settings in a layout.
        /// </summary>
        public object ExportSettings()
        {
            return null;
        }

        public void ImportSettings(object settings)
        {
        }

        public void Dispose()
        {
            // The subscription ends first, so no further read starts on the disposed client.
            _subscription.Dispose();
            _httpClient.Dispose();
        }

        private async Task<(IReadOnlyList<NewsItemModel> News, IReadOnlyList<NewsItemModel> Events)> ReadFeedsAsync()
        {
            // The events feed is read only after the news feed is done. A failed news read still
            // lets the events feed be read, since ReadFeedAsync catches its own errors.
            return (await ReadFeedAsync(ServersConfig.NewsFeedUrl), await ReadFeedAsync(ServersConfig.EventsFeedUrl));
        }

        /// <summary>
        /// Null when the feed has no address or cannot be read.
        /// </summary>
        private async Task<IReadOnlyList<NewsItemModel>> ReadFeedAsync(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            try
            {
                // A network error, a non-success status or malformed XML all throw here and land
                // in the catch.
                var document = XDocument.Parse(await _httpClient.GetStringAsync(url));

                // Items are matched by local name anywhere in the document, so Atom's namespaced
                // entries match as RSS items do.
                return document.Descendants()
                               .Where(element => element.Name.LocalName == "item" || element.Name.LocalName == "entry")
                               .Select(element => new NewsItemModel(GetChildValue(element, "title"), GetLink(element)))
                               .ToList();
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                return null;
            }
        }

        private static string GetChildValue(XElement element, string name)
        {
            // Null when the element has no such child; " Title " becomes "Title".
            return element.Elements().FirstOrDefault(child => child.Name.LocalName == name)?.Value.Trim();
        }

        /// <summary>
        /// RSS gives the link as the element's text, Atom as its href.
        /// </summary>
        private static Uri GetLink(XElement element)
        {
            var link = element.Elements().FirstOrDefault(child => child.Name.LocalName == "link");
            // An RSS link with text uses the trimmed text. An Atom link with empty text uses its
            // href. With no link element the address is null.
            var address = string.IsNullOrWhiteSpace(link?.Value) ? (string)link?.Attribute("href") : link.Value.Trim();

            // A relative address such as "/news/1", or a null one, gives no Uri.
            return Uri.TryCreate(address, UriKind.Absolute, out var uri) ? uri : null;
        }

        #endregion
    }
}
