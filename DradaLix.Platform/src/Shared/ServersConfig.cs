/*
 * Holds the server host list, display flags for it, feed and sign-up URLs and the feed refresh
 * interval as one shared MEF export; Empty supplies defaults.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Newtonsoft.Json;

namespace DradaLix.Platform.Shared
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ServersConfig
    {
        public List<string> Hosts { get; set; }
        public string DefaultHost { get; set; }

        public bool IsEditable { get; set; }
        public bool IsCollapsed { get; set; }
        public bool IsHidden { get; set; }

        public string QuoteMediaB2CSignUpUrl { get; set; }

        public string DxFeedB2CSignUpUrl { get; set; }

        public string DxFeedB2CAuthUrl { get; set; }

        public string NewsFeedUrl { get; set; }

        public string EventsFeedUrl { get; set; }

        /// <summary>
        /// The crypto coin list (JSON, one CryptoCoin per coin) the tickers widget shows.
        /// </summary>
        public string TickersFeedUrl { get; set; }

        public int FeedRefreshIntervalMinutes { get; set; }

        /// <summary>
        /// Builds a new instance on every read, so changing one does not affect later reads; hosts
        /// is empty, strings are empty, the list is editable and shown, refresh is 5 minutes, and
        /// one sign-up URL property is not set and stays null.
        /// </summary>
        public static ServersConfig Empty =>
            new ServersConfig
            {
                Hosts = new List<string>(), DefaultHost = string.Empty,
                IsCollapsed = false, IsEditable = true, IsHidden = false,
                DxFeedB2CAuthUrl = string.Empty, DxFeedB2CSignUpUrl = string.Empty,
                NewsFeedUrl = string.Empty,
                EventsFeedUrl = string.Empty,
                TickersFeedUrl = string.Empty,
                FeedRefreshIntervalMinutes = 5,
            };
    }
}
