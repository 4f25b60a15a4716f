using System;
using System.IO;
using System.Threading.Tasks;

using DradaLix.Platform.Shared.Services;

using global::Platform.Shared.Managers;

using Xunit;

using TradingServerHost = global::TradingServer.TradingServerHost;

namespace Platform.Tests.PlatformCore
{
    /// <summary>
    /// The base of the tests that take the program's parts as it makes them: the trading server
    /// stand-in, started on a free loopback port with its certificate trusted, then the container of
    /// CompositionContainerManager. A test class puts its stand-ins in the container before it starts
    /// the trading session.
    /// </summary>
    public abstract class ContainerTests : IDisposable
    {
        protected static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);

        protected ContainerTests()
        {
            AuthenticationServiceTests.TrustServerCertificate();
            this.Server = new TradingServerHost(Path.Combine(AppContext.BaseDirectory, "TradingServer.users.json"), 0);

            CompositionContainerManager.Initialize();
        }

        protected TradingServerHost Server { get; }

        protected PlatformTradingSession TradingSession { get; } = new PlatformTradingSession();

        public virtual void Dispose()
        {
            this.TradingSession.StopSession();
            this.Server.Dispose();
            CompositionContainerManager.Instance.Dispose();
        }

        protected static T Get<T>()
        {
            return CompositionContainerManager.Instance.GetExportedValue<T>();
        }

        protected static async Task WaitUntil(Func<bool> condition)
        {
            var deadline = DateTime.UtcNow + Timeout;
            while (!condition())
            {
                if (DateTime.UtcNow > deadline)
                {
                    throw new TimeoutException("The condition was not met in time.");
                }

                await Task.Delay(20);
            }
        }

        /// <summary>
        /// Logs the user in (password = name) against the stand-in.
        /// </summary>
        protected virtual async Task LoginAsync(string user = "trader")
        {
            var result = await Get<IAuthenticationService>().Login(user, user, "127.0.0.1", this.Server.Port).WaitAsync(Timeout);
            Assert.True(result.IsSuccess, result.Message);
        }
    }

    /// <summary>
    /// The tests that build the program's container: CompositionContainerManager holds one static
    /// container (and the feed tests lay servers.json in the working folder), so they run apart
    /// from every other test.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public sealed class ContainerCollection
    {
        public const string Name = "Program container";
    }
}
