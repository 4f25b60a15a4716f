/*
 * Maps server endpoints written as host:port to HTTPS base URLs in one static dictionary; a lookup
 * needs the exact key string with its port, and the indexer throws KeyNotFoundException for any
 * endpoint not listed.
 */
using System.Collections.Generic;

namespace DradaLix.Platform.Equity.QuoteMedia
{
    public static class MappingServerToQmAdmin
    {
        public static Dictionary<string, string> ServerPortToQmPort = new Dictionary<string, string>
        {
            { "d6.datahost.example:32000", "https://spa.datahost.example:9304/" },
            {"d1.datahost.example:32000","https://spa.datahost.example:32304/" },
            { "d1.datahost.example:32240","https://spa.datahost.example:32324/" },
            { "d1.datahost.example:35000", "https://spa.datahost.example:35304/" },
            { "d1.datahost.example:32400", "https://spa.datahost.example:32504/" },
            {"d8.datahost.example:33000","https://spa.datahost.example:33304/" }
        };
    }
}
