/*
 * Logs in to the shared framework session and turns its asynchronous server events into one
 * awaited result. Login and ReLogin create a TaskCompletionSource, start TryConnect on a worker
 * thread and await that source, which event handlers complete later: a failure response from the
 * session or any data client completes it as failed and logs out, an exception faults it, and a
 * success response completes it once the session reports connected. Each connected success also
 * publishes the first success response stored since the last logout.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using DradaLix.Framework;
using DradaLix.Framework.Extensions;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models;
using ReactiveUI;

namespace DradaLix.Platform.Shared.Services
{
    [Export(typeof(IAuthenticationService))]
    [Export(typeof(AuthenticationService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class AuthenticationService : IAuthenticationService
    {
        private readonly SessionManager _sessionManager;

        private IDisposable _subscriptions;

        private AuthenticationDataModel _lastAuthenticationData;

        private CancellationTokenSource _loginCancellationTokenSource;
        private TaskCompletionSource<AuthenticationResult> _loginTaskCompletionSource;
        private AuthenticationSuccessResponse _authenticationSuccessResponse;

        /// <summary>
        /// Reading Session throws until the SessionManager is initialized; that case counts as not
        /// authenticated.
        /// </summary>
        private bool IsAuthenticated
        {
            get
            {
                try
                {
                    return _sessionManager.Session.IsConnected;
                }
                catch 
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Set true only by the success handler once the session is connected, and reset to false
        /// by Logout.
        /// </summary>
        public virtual bool IsLoggedIn { get; protected set; }

        private readonly Subject<AuthenticationSuccessResponse> _authenticationSuccessResponseSubject =
            new Subject<AuthenticationSuccessResponse>();

        public IObservable<AuthenticationSuccessResponse> AuthenticationSuccessResponse =>
            _authenticationSuccessResponseSubject.AsObservable();

        [ImportingConstructor]
        public AuthenticationService(SessionManager sessionManager)
        {
            this._sessionManager = sessionManager;
            // Subscribing reads Session, so the SessionManager must be initialized before this
            // service is constructed or the Session getter throws.
            SubscribeOnServerEvents();
        }

        public virtual async Task<AuthenticationResult> Login(string name, string password, string domain, int port)
        {
            // Kept so ReLogin can replay exactly these values.
            _lastAuthenticationData = new AuthenticationDataModel()
            {
                UserName = name,
                Password = password,
                Domain = domain,
                Port = port
            };

            _loginTaskCompletionSource = new TaskCompletionSource<AuthenticationResult>();
            // The 60-second token only gates the start of Task.Run: if it fires before TryConnect
            // starts, awaiting that task throws TaskCanceledException; once TryConnect is running
            // it does not end the login.
            _loginCancellationTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(60));

            await Task.Run(() =>
            {
                _sessionManager.Session.TryConnect(name, password, domain, port);
            }, _loginCancellationTokenSource.Token);

            // Completes only when an event handler or CancelLogin sets this source, not when
            // TryConnect returns.
            return await _loginTaskCompletionSource.Task;
        }

        public virtual async Task<AuthenticationResult> ReLogin()
        {
            // Returns null rather than a result when no Login happened before or a login already
            // succeeded.
            if (_lastAuthenticationData == null || IsLoggedIn)
            {
                return null;
            }

            // No new cancellation source is created here, so CancelLogin cancels the one left from
            // the last Login.
            _loginTaskCompletionSource = new TaskCompletionSource<AuthenticationResult>();

            await Task.Run(() =>
            {
                _sessionManager.Session.TryConnect
                (_lastAuthenticationData.UserName,
                    _lastAuthenticationData.Password,
                    _lastAuthenticationData.Domain,
                    _lastAuthenticationData.Port);
            });

            return await _loginTaskCompletionSource.Task;
        }

        public virtual void Logout()
        {
            // Clearing the stored success response lets the first success of the next login become
            // the one that is published.
            _sessionManager.Session.Disconnect();
            IsLoggedIn = false;
            _authenticationSuccessResponse = null;
        }

        public virtual async Task CancelLogin()
        {
            await Task.Run(() =>
            {
                // The pending login is completed as failed before logging out, so an awaiting
                // Login or ReLogin returns instead of waiting; TrySetResult does nothing if a
                // result was already set.
                _loginCancellationTokenSource?.Cancel();
                _loginTaskCompletionSource.TrySetResult(new AuthenticationResult(false, "Canceled by user"));
                Logout();
            });
        }

        private void SubscribeOnServerEvents()
        {
            // Success and failure events come from the session itself and from each market,
            // execution, historical and management client, so any channel can settle the pending
            // login.
            _subscriptions = new CompositeDisposable
            {
                _sessionManager.Session.OnException
                    .Subscribe(ProcessException),

                _sessionManager.Session.OnAuthenticationSuccessResponse
                    .Subscribe(ProcessChannelSuccessResponse),

                _sessionManager.Session.GetEquityMarketDataClient().OnAuthenticationSuccessResponse
                    .Subscribe(ProcessChannelSuccessResponse),

                _sessionManager.Session.GetEquityExecutionDataClient().OnAuthenticationSuccessResponse
                    .Subscribe(ProcessChannelSuccessResponse),

                _sessionManager.Session.GetEquityHistoricalDataClient().OnAuthenticationSuccessResponse
                    .Subscribe(ProcessChannelSuccessResponse),

                _sessionManager.Session.GetCryptoExecutionDataClient().OnAuthenticationSuccessResponse
                    .Subscribe(ProcessChannelSuccessResponse),

                _sessionManager.Session.GetCryptoHistoricalDataClient().OnAuthenticationSuccessResponse
                    .Subscribe(ProcessChannelSuccessResponse),

                _sessionManager.Session.GetCryptoMarketDataClient().OnAuthenticationSuccessResponse
                    .Subscribe(ProcessChannelSuccessResponse),

                _sessionManager.Session.GetManagementDataClient().OnAuthenticationSuccessResponse
                    .Subscribe(ProcessChannelSuccessResponse),

                _sessionManager.Session.OnAuthenticationFailedResponse
                    .Subscribe(ProcessAuthenticationFailedResponse),

                _sessionManager.Session.GetEquityMarketDataClient().OnAuthenticationFailedResponse
                    .Subscribe(ProcessAuthenticationFailedResponse),

                _sessionManager.Session.GetEquityHistoricalDataClient().OnAuthenticationFailedResponse
                    .Subscribe(ProcessAuthenticationFailedResponse),

                _sessionManager.Session.GetEquityExecutionDataClient().OnAuthenticationFailedResponse
                    .Subscribe(ProcessAuthenticationFailedResponse),

                _sessionManager.Session.GetManagementDataClient().OnAuthenticationFailedResponse
                    .Subscribe(ProcessAuthenticationFailedResponse),

                _sessionManager.Session.GetCryptoHistoricalDataClient().OnAuthenticationFailedResponse
                    .Subscribe(ProcessAuthenticationFailedResponse),

                _sessionManager.Session.GetCryptoExecutionDataClient().OnAuthenticationFailedResponse
                    .Subscribe(ProcessAuthenticationFailedResponse),

                _sessionManager.Session.GetCryptoMarketDataClient().OnAuthenticationFailedResponse
                    .Subscribe(ProcessAuthenticationFailedResponse),

            };
        }

        private void ProcessAuthenticationFailedResponse(AuthenticationFailedResponse authorizationFailedResponse)
        {
            // Failures with no pending login, or after it has settled, are ignored and do not log
            // out.
            if (_loginTaskCompletionSource == null || _loginTaskCompletionSource.Task.IsCompleted)
            {
                return;
            }

            var result = new AuthenticationResult(false, authorizationFailedResponse.Message, authorizationFailedResponse.FailedReason);
            _loginTaskCompletionSource.TrySetResult(result);
            // One failing channel disconnects the whole session.
            Logout();
        }

        private void ProcessException(Exception exception)
        {
            // Faults a pending login; nothing happens if no login started, and TrySetException has
            // no effect once the task has settled.
            _loginTaskCompletionSource?.TrySetException(exception);
        }

        private void ProcessChannelSuccessResponse(AuthenticationSuccessResponse authenticationSuccessResponse)
        {
            // Only the first success after the last Logout is kept; later ones just rerun the
            // check below.
            if (_authenticationSuccessResponse == null)
            {
                _authenticationSuccessResponse = authenticationSuccessResponse;
            }

            TrySetAuthorizationSuccessResponse();
        }

        private void TrySetAuthorizationSuccessResponse()
        {
            // A channel may report success before the session is connected; then nothing is set
            // until a later success arrives while IsConnected is true.
            if (!IsAuthenticated)
            {
                return;
            }

            // The assignment inside the argument list sets IsLoggedIn and also passes true as the
            // success flag.
            var authenticationResult = new AuthenticationResult(IsLoggedIn = true, "");
            _loginTaskCompletionSource?.TrySetResult(authenticationResult);

            if (_authenticationSuccessResponse != null)
            {
                // Runs on every success that arrives while connected, so subscribers can receive
                // the stored response once per channel.
                _authenticationSuccessResponseSubject.OnNext(_authenticationSuccessResponse.Copy<AuthenticationSuccessResponse>());
            }
        }
    }

    /// <summary>
    /// Credentials of the most recent Login call, replayed by ReLogin.
    /// </summary>
    public class AuthenticationDataModel
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }
        public int Port { get; set; }
    }
}
