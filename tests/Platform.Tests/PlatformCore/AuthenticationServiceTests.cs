using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

using DradaLix.Platform;
using DradaLix.Platform.Shared.Services;

using Xunit;

using TradingServerHost = global::TradingServer.TradingServerHost;

namespace Platform.Tests.PlatformCore
{
    /// <summary>
    /// Sign-in through the platform's SessionManager and AuthenticationService against the trading
    /// server stand-in, started here on a free loopback port. The session always connects with
    /// wss:// and checks the server's certificate, so the stand-in is given a certificate for
    /// 127.0.0.1 that the current user trusts.
    /// </summary>
    public sealed class AuthenticationServiceTests : IDisposable
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);

        private readonly TradingServerHost server;

        private readonly SessionManager sessionManager = new SessionManager();

        private readonly AuthenticationService authenticationService;

        public AuthenticationServiceTests()
        {
            TrustServerCertificate();
            this.server = new TradingServerHost(Path.Combine(AppContext.BaseDirectory, "TradingServer.users.json"), 0);
            this.sessionManager.Initialize(default, default);
            this.authenticationService = new AuthenticationService(this.sessionManager);
        }

        public void Dispose()
        {
            this.sessionManager.Session.Disconnect();
            this.server.Dispose();
        }

        [Fact]
        public async Task LoginWithTheRightPasswordSucceeds()
        {
            var result = await this.authenticationService.Login("trader", "trader", "127.0.0.1", this.server.Port).WaitAsync(Timeout);

            Assert.True(result.IsSuccess);
            Assert.True(this.authenticationService.IsLoggedIn);
        }

        [Fact]
        public async Task LoginWithAWrongPasswordFailsWithTheServersMessage()
        {
            var result = await this.authenticationService.Login("trader", "wrong", "127.0.0.1", this.server.Port).WaitAsync(Timeout);

            Assert.False(result.IsSuccess);
            Assert.Equal("Invalid user name or password.", result.Message);
            Assert.False(this.authenticationService.IsLoggedIn);
        }

        /// <summary>
        /// Adds the stand-in's certificate to the current user's trusted roots, so that the
        /// session's wss connection passes the normal certificate check.
        /// </summary>
        internal static void TrustServerCertificate()
        {
            using var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(X509CertificateLoader.LoadCertificate(TradingServerHost.Certificate.Export(X509ContentType.Cert)));
        }
    }
}
