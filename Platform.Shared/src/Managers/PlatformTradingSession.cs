using DradaLix.Framework.Shared.Enums;
using DradaLix.Platform;
using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Crypto.Historical;
using DradaLix.Platform.Crypto.Management;
using DradaLix.Platform.Crypto.Market;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Historical;
using DradaLix.Platform.Equity.Management;
using DradaLix.Platform.Equity.Market;
using DradaLix.Platform.Futures.Execution;
using DradaLix.Platform.Futures.Historical;
using DradaLix.Platform.Futures.Management;
using DradaLix.Platform.Futures.Market;
using DradaLix.Platform.Shared.Interfaces;
using DradaLix.Platform.Shared.Services;
using DradaLix.Shared;

namespace Platform.Shared.Managers
{
    /// <summary>
    /// The trading side of the program's start, created by PlatformApplication. StartSession runs
    /// once the container is built and before anyone logs in: it initializes the SessionManager,
    /// then takes each market's engines from the container and starts them, so that each one is
    /// waiting for its channel's server state when the login connects the session.
    /// </summary>
    public class PlatformTradingSession
    {
        #region Const

        private const string FeedMarketDataEngine = "DradaLix.Platform.Equity.QuoteMedia.CompositeMarketDataEngine";

        private const string FeedHistoricalDataEngine = "DradaLix.Platform.Equity.QuoteMedia.CompositeEquityHistoricalDataEngine";

        #endregion

        #region Methods

        public void StartSession()
        {
            // Parts that touch SessionManager.Session in their constructors (the authentication
            // service, the request services) are made below, so the session must exist first.
            CompositionContainerManager.Instance.GetExportedValue<SessionManager>()
                                       .Initialize(default(DeviceType), default(FrameworkInitializationStrategy));

            // One line per engine; a market adds its engines here.
            StartEngine<AccountManagementDataEngine>();
            StartEngine<ExecutionDataEngine>();
            if (CompositionContainerManager.IsFeedConfigured)
            {
                // With the QuoteMedia feed, equity market data and history come from it.
                StartEngine(FeedMarketDataEngine);
                StartEngine(FeedHistoricalDataEngine);
            }
            else
            {
                StartEngine<MarketDataEngine>();
                StartEngine<EquityHistoricalDataEngine>();
            }

            StartEngine<CryptoAccountManagementDataEngine>();
            StartEngine<CryptoExecutionDataEngine>();
            StartEngine<CryptoMarketDataEngine>();
            StartEngine<CryptoHistoricalDataEngine>();
            StartEngine<FuturesAccountManagementDataEngine>();
            StartEngine<FuturesExecutionDataEngine>();
            StartEngine<FuturesMarketDataEngine>();
            StartEngine<FuturesHistoricalDataEngine>();
        }

        public void StopSession()
        {
            CompositionContainerManager.Instance.GetExportedValue<IAuthenticationService>().Logout();
        }

        /// <summary>
        /// Takes the engine from the container, which makes it and the services it fills. An
        /// engine built on BaseTradingDataEngine starts listening in Initialize; one that starts in
        /// its constructor is started by being made.
        /// </summary>
        private static void StartEngine<TEngine>()
        {
            var engine = CompositionContainerManager.Instance.GetExportedValue<TEngine>();

            (engine as IInitializable)?.Initialize();
        }

        /// <summary>
        /// The same for an engine of the feed's assembly, which this one does not reference: taken
        /// by its contract name.
        /// </summary>
        private static void StartEngine(string contractName)
        {
            var engine = CompositionContainerManager.Instance.GetExportedValue<object>(contractName);

            (engine as IInitializable)?.Initialize();
        }

        #endregion
    }
}
