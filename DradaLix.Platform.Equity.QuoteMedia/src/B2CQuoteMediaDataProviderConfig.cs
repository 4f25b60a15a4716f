/*
 * Loads the QuoteMedia authentication URL from servers.json at construction. The relative file
 * name resolves against the process's current directory; when the file is absent AuthUrl stays
 * null, otherwise it takes DxFeedB2CAuthUrl from the deserialized ServersConfig.
 */
using System.ComponentModel.Composition;
using System.IO;
using DradaLix.Platform.Shared;
using Newtonsoft.Json;

namespace DradaLix.Platform.Equity.QuoteMedia
{
    [Export(typeof(B2CQuoteMediaDataProviderConfig))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class B2CQuoteMediaDataProviderConfig
    {
        private const string ServersFileName = "servers.json";

        public string AuthUrl { get; set; }

        public B2CQuoteMediaDataProviderConfig()
        {
            if (!File.Exists(ServersFileName))
            {
                return;
            }

            var text    = File.ReadAllText(ServersFileName);
            var servers = JsonConvert.DeserializeObject<ServersConfig>(text);

            AuthUrl = servers.DxFeedB2CAuthUrl;
        }
    }
}
