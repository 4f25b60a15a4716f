// Console host of the stand-in for the QuoteMedia feed's servers (see FeedServer.cs).
using System;
using System.Threading;

namespace QuoteMedia.Feed
{
    public static class Program
    {
        /// <summary>
        /// Arguments: PORT [USERS_FILE]. Serves http://127.0.0.1:PORT until Ctrl+C or SIGTERM.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out var port))
            {
                Console.Error.WriteLine("Usage: QuoteMedia.FeedServer PORT [USERS_FILE]");
                return 2;
            }

            var stopped = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stopped.Set();
            };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => stopped.Set();

            using (var server = FeedServer.Start(port, args.Length > 1 ? args[1] : null))
            {
                Console.WriteLine($"QuoteMedia feed stand-in at {server.BaseUrl} (stream {server.BaseUrl.Replace("http", "ws")}/cache/stream/v1)");
                stopped.Wait();
            }

            return 0;
        }
    }
}
