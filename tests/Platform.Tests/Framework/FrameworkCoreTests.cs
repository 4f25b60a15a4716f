/*
 * Tests the messaging framework directly, with no container. They cover a listener's dispatch by
 * message type, copying a message, and a codec round trip through a loopback server. They then
 * cover a DradaLixSession that signs in over a socket, routes packets by channel to its data
 * clients, reports failures on OnException and keeps going when a listener throws. Each session
 * test builds the session, calls Initialize, subscribes to every observable it checks and only
 * then calls TryConnect, so a packet that arrives during the connection is still seen. Awaited
 * events go through Within, which fails the test after Wait instead of letting it hang.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using DradaLix.Framework;
using DradaLix.Framework.DataClients;
using DradaLix.Framework.Extensions;
using DradaLix.Framework.Messages;
using DradaLix.Interfaces;
using DradaLix.NetworkCommunication;
using DradaLix.Shared;
using DradaLix.Shared.Enums;
using Xunit;

namespace Platform.Tests.Framework
{
    public class FrameworkCoreTests
    {
        /// <summary>
        /// Upper bound for each awaited packet or event. A test that exceeds it fails at its
        /// assertion instead of blocking the run.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        [Fact]
        public void ListenerPublishesMappedTypeAndDropsUnmappedSubclass()
        {
            var listener = new CryptoExecutionDataListener();
            var pendings = new List<CryptoPending>();
            // pendings.Add collects each published message, and the test checks the list right
            // after ProcessMessage returns. It therefore relies on publishing happening during
            // that call.
            listener.OnCryptoPending.Subscribe(pendings.Add);

            var pending = new CryptoPending { ClientOrderId = "c1" };
            Assert.True(listener.ProcessMessage(pending));
            // ProcessMessage tells whether the listener handled the message. A subclass of the
            // mapped CryptoPending gets false, so dispatch goes by the exact runtime type, not by
            // assignability.
            Assert.False(listener.ProcessMessage(new DerivedPending { ClientOrderId = "c2" }));

            // Single also proves that the refused DerivedPending never reached subscribers. Same
            // shows that the published object is the instance passed in.
            Assert.Same(pending, Assert.Single(pendings));
        }

        [Fact]
        public void AFuturesFillsStatusKeepsItsUserAccountAndTicket()
        {
            var trade = new FuturesTrade { UserName = "trader", AccountName = "FU-TRADER", TicketNo = 7, ClientOrderId = "c1", ExecShares = 2 };

            // CreateOrderStatusInfo is called with null as its argument, and the user, account and
            // ticket must still carry over from the trade.
            var status = trade.CreateOrderStatusInfo(null);

            // Comparing tuples checks all three fields at once and reports them together on
            // failure.
            Assert.Equal((trade.UserName, trade.AccountName, trade.TicketNo), (status.UserName, status.AccountName, status.TicketNo));
        }

        [Fact]
        public void ShallowCopyKeepsRuntimeTypeAndCopiesFields()
        {
            // The variable is typed as BaseMessage so that ShallowCopy is reached through the base
            // type. The result must still be a CryptoPending.
            BaseMessage original = new CryptoPending
            {
                ClientOrderId = "c1",
                Symbol = "BTCUSD",
                Price = 101.5m,
                TicketNo = 42,
                TransactionNo = Guid.NewGuid()
            };

            var copy = original.ShallowCopy();

            var pending = Assert.IsType<CryptoPending>(copy);
            Assert.NotSame(original, copy);
            var source = (CryptoPending)original;
            Assert.Equal(source.ClientOrderId, pending.ClientOrderId);
            Assert.Equal(source.Symbol, pending.Symbol);
            Assert.Equal(source.Price, pending.Price);
            Assert.Equal(source.TicketNo, pending.TicketNo);
            // TransactionNo is a fresh Guid, so this equality cannot pass merely because both
            // sides hold a default value.
            Assert.Equal(source.TransactionNo, pending.TransactionNo);
        }

        [Fact]
        public void PacketSentByTransportDecodesToExactClassWithFieldsAndChannel()
        {
            using (var server = new LoopbackServer())
            {
                // The transport is built with LoopbackServer.Codec, the same codec the next test
                // calls directly, so both ends agree on the JSON form.
                var factory = new WebSocketTransportFactory(ConnectionProtocol.TCP, PacketSerializationOption.Json, LoopbackServer.Codec);
                using (var transport = factory.CreateTransport())
                {
                    transport.Connect("127.0.0.1", server.Port);
                    var trade = new CryptoTrade
                    {
                        AccountName = "ACC",
                        Symbol = "ETHUSD",
                        Side = CryptoOrderSide.Sell,
                        ExecPrice = 2500.25m,
                        ExecShares = 1.5m,
                        MatchNo = 7,
                        Time = new DateTime(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc)
                    };

                    // The channel number travels with the message and must come back unchanged in
                    // packet.Channel.
                    transport.Send(8, trade);

                    // TryTake blocks for up to Wait for a received packet. False means nothing
                    // arrived in time.
                    Assert.True(server.Received.TryTake(out var packet, Wait));
                    Assert.Equal(8, packet.Channel);
                    // IsType demands the exact class, so decoding into a base or other message
                    // type fails here.
                    var decoded = Assert.IsType<CryptoTrade>(packet.Message);
                    Assert.Equal("ACC", decoded.AccountName);
                    Assert.Equal("ETHUSD", decoded.Symbol);
                    Assert.Equal(CryptoOrderSide.Sell, decoded.Side);
                    Assert.Equal(2500.25m, decoded.ExecPrice);
                    Assert.Equal(1.5m, decoded.ExecShares);
                    Assert.Equal(7, decoded.MatchNo);
                    // DateTime equality compares ticks only, so this checks the instant survives
                    // the round trip, not its Kind.
                    Assert.Equal(trade.Time, decoded.Time);
                }
            }
        }

        [Fact]
        public void CodecRejectsUnknownPacketClass()
        {
            // The packet is well formed, but its Type names no known class. Decode must throw
            // InvalidDataException rather than return some message.
            var text = "{\"Channel\":8,\"Type\":\"No.Such.Message\",\"Message\":{}}";

            Assert.Throws<InvalidDataException>(() => LoopbackServer.Codec.Decode(text));
            // Encoding goes by exact class as well. A subclass of a mapped message has no mapping
            // of its own, and Encode throws NotSupportedException for it.
            Assert.Throws<NotSupportedException>(() => LoopbackServer.Codec.Encode(8, new DerivedPending()));
        }

        [Fact]
        public async Task SessionSignsInAndHandsPacketToTheListenerOfItsChannelOnly()
        {
            // The server handler answers only an AuthenticationRequest with the password "secret".
            // It sends success on the session channel and leaves every other packet unanswered.
            using (var server = new LoopbackServer((s, packet) =>
            {
                if (packet.Message is AuthenticationRequest request && request.Password == "secret")
                {
                    s.Send(DradaLixSession.SessionChannel, new AuthenticationSuccessResponse { UserInfo = new UserInfo { UserName = request.UserName } });
                }
            }))
            {
                var session = new DradaLixSession(default(DeviceType), ConnectionProtocol.TCP, PacketSerializationOption.Json);
                session.Initialize(default, null, true);
                // Each FirstAsync().ToTask() is taken before TryConnect, so the first matching
                // event is caught even if it fires during the connection.
                var signedIn = session.OnAuthenticationSuccessResponse.FirstAsync().ToTask();
                var futuresBooks = session.GetFuturesMarketDataClient().Events.OnOrderBook.FirstAsync().ToTask();
                var cryptoBooks = new List<CryptoOrderBook>();
                session.GetCryptoMarketDataClient().Events.OnOrderBook.Subscribe(cryptoBooks.Add);
                var accountNames = session.GetManagementDataClient().GetCryptoAccountDataListener().OnCryptoAccountsNamesResponse.FirstAsync().ToTask();
                var states = new List<ServerState>();
                // states records every server state change of the futures market data client,
                // including the Connecting reported while TryConnect runs.
                session.GetFuturesMarketDataClient().OnServerStateChanged.Subscribe(states.Add);

                session.TryConnect("trader", "secret", "127.0.0.1", server.Port);

                Assert.Equal("trader", (await Within(signedIn)).UserInfo.UserName);
                Assert.True(session.IsConnected);
                Assert.Equal("trader", session.GetCryptoExecutionDataClient().CurrentUserCredentials.UserName);

                // As the assertions below show, the test expects channel 21 to reach the futures
                // market data client (its state and its book) and channel 9 to reach the
                // management client's crypto account listener.
                server.Send(21, new ServerStateNotification { State = ServerState.Connected });
                server.Send(21, new CryptoOrderBook("BTCUSD"));
                server.Send(9, new CryptoAccountsNamesResponse { RequestId = 5 });

                Assert.Equal("BTCUSD", (await Within(futuresBooks)).Symbol);
                Assert.Equal(5, (await Within(accountNames)).RequestId);
                // A CryptoOrderBook arrived, yet the crypto market data client saw none. Routing
                // goes by channel, not by message type.
                Assert.Empty(cryptoBooks);
                Assert.Equal(new[] { ServerState.Connecting, ServerState.Connected }, states);

                session.Disconnect();
                Assert.False(session.IsConnected);
                // After Disconnect, a request through a data client throws
                // InvalidOperationException instead of being sent.
                Assert.Throws<InvalidOperationException>(() =>
                    session.GetCryptoMarketDataClient().SendMarketDataRequest(new CryptoMarketDataRequest()));
            }
        }

        [Fact]
        public async Task SessionReportsFailedSignInAndRefusedConnection()
        {
            // This server answers every packet it gets with an AuthenticationFailedResponse on
            // channel 9.
            using (var server = new LoopbackServer((s, packet) =>
                s.Send(9, new AuthenticationFailedResponse { Message = "Wrong password" })))
            {
                var session = new DradaLixSession(default(DeviceType), ConnectionProtocol.TCP, PacketSerializationOption.Json);
                session.Initialize(default, null, true);
                var failed = session.GetManagementDataClient().OnAuthenticationFailedResponse.FirstAsync().ToTask();
                var errors = session.OnException.FirstAsync().ToTask();

                session.TryConnect("trader", "wrong", "127.0.0.1", server.Port);
                Assert.Equal("Wrong password", (await Within(failed)).Message);
                // A failed sign-in leaves the session disconnected.
                Assert.False(session.IsConnected);

                // The port is read before disposal, so the second attempt targets the same port
                // with nothing listening on it.
                var port = server.Port;
                server.Dispose();
                session.TryConnect("trader", "wrong", "127.0.0.1", port);
                // TryConnect does not throw on a refused connection. The failure arrives on
                // OnException as an IOException.
                Assert.IsType<IOException>(await Within(errors));
                Assert.False(session.IsConnected);
            }
        }

        [Fact]
        public async Task AFailingListenerIsReportedAndTheSessionGoesOn()
        {
            using (var server = new LoopbackServer((s, packet) =>
                s.Send(DradaLixSession.SessionChannel, new AuthenticationSuccessResponse { UserInfo = new UserInfo { UserName = "trader" } })))
            {
                var session = new DradaLixSession(default(DeviceType), ConnectionProtocol.TCP, PacketSerializationOption.Json);
                session.Initialize(default, null, true);
                var signedIn = session.OnAuthenticationSuccessResponse.FirstAsync().ToTask();
                var failure = new InvalidOperationException("The listener failed.");
                var reported = session.OnException.FirstAsync().ToTask();
                // This subscriber throws on every crypto book, so the test exercises how the
                // session handles a throwing listener.
                session.GetCryptoMarketDataClient().Events.OnOrderBook.Subscribe(_ => throw failure);
                var futuresBook = session.GetFuturesMarketDataClient().Events.OnOrderBook.FirstAsync().ToTask();

                session.TryConnect("trader", "secret", "127.0.0.1", server.Port);
                await Within(signedIn);
                // By this test, channel 6 reaches the crypto market data client. The exception its
                // subscriber throws must come out on OnException as the very same instance.
                server.Send(6, new CryptoOrderBook("BTCUSD"));
                Assert.Same(failure, await Within(reported));
                // A later packet on another channel still reaches its listener, and the session
                // stays connected, so one failing subscriber does not stop further packets.
                server.Send(21, new CryptoOrderBook("ESM5"));

                Assert.Equal("ESM5", (await Within(futuresBook)).Symbol);
                Assert.True(session.IsConnected);
            }
        }

        /// <summary>
        /// Fails through Assert.Same if Wait elapses first. Otherwise it returns the task's result,
        /// and awaiting rethrows its exception if it faulted.
        /// </summary>
        private static async Task<T> Within<T>(Task<T> task)
        {
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(Wait)));
            return await task;
        }

        /// <summary>
        /// A message class with no mapping of its own. It checks that both the listener and the
        /// codec match on exact type.
        /// </summary>
        private sealed class DerivedPending : CryptoPending
        {
        }
    }
}
