// Stand-in for the trading server (the DradaLix execution, market data, historical and management
// server). It listens on 127.0.0.1 at the port given as its first argument and answers the
// framework's message catalogue from its own state: users and accounts from
// TradingServer.users.json (or the file given as the second argument), orders, fills, positions,
// market data and history from a per-symbol price generator.

using System;
using System.IO;
using System.Threading;

namespace TradingServer
{
    internal static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out var port))
            {
                Console.Error.WriteLine("usage: TradingServer <port> [TradingServer.users.json]");
                return 2;
            }

            var usersFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "TradingServer.users.json");
            var stopped = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stopped.Set();
            };

            using (var server = new TradingServerHost(usersFile, port))
            {
                Console.WriteLine($"Trading server stand-in on ws://127.0.0.1:{server.Port}/ (wss:// too), users from {usersFile}. Ctrl+C stops it.");
                stopped.Wait();
            }

            return 0;
        }
    }
}
