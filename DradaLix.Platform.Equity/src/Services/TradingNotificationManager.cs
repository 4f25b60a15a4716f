/*
 * Shared, container-created service that exposes the session's trading event streams and forwards
 * request results to the request manager. The stream properties resolve the session and its
 * clients on each read, so a subscriber gets the streams of whatever session is current when it
 * reads them. The single subscription made at construction routes request results to
 * RequestManager.Instance, whose responses come back out through ManagementRequestResponse.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Management;

namespace DradaLix.Platform.Equity.Services
{
    [Export(typeof(TradingNotificationManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class TradingNotificationManager : IDisposable
    {
        readonly SessionManager _sessionManager;
        IDisposable _disposable;

        [ImportingConstructor]
        public TradingNotificationManager(SessionManager sessionManager)
        {
            _sessionManager = sessionManager;
            Initialize();
        }

        /// <summary>
        /// Each read builds a new Select chain, so every subscriber runs Create separately for each
        /// position update.
        /// </summary>
        public IObservable<EquityPositionRecordModel> NewPosition =>
            _sessionManager.Session.GetEquityExecutionDataClient().Events.OnPositionUpdate
                .Select(EquityPositionRecordModel.Create);

        public IObservable<EquityReject> OrderReject =>
            _sessionManager.Session.GetEquityExecutionDataClient().Events.OnReject;

        public IObservable<EquityMarketDataRequestReject> MarketDataRequestReject =>
            _sessionManager.Session.GetEquityMarketDataClient().Events.OnMarketDataRequestReject;

        public IObservable<SystemNotification> SystemNotification => _sessionManager.Session.OnSystemNotification;

        public IObservable<Tuple<string, string>> ManagementRequestResponse =>
            RequestManager.Instance.RequestResponse;

        public void Dispose()
        {
            _disposable?.Dispose();
        }

        private void Initialize()
        {
            // This subscription is bound to the session object that exists when the manager is
            // constructed. Dispose ends it.
            _disposable = new CompositeDisposable
            {
                _sessionManager.Session.OnRequestResult.Subscribe(ProcessRequestResult)
            };
        }

        private void ProcessRequestResult(RequestResult requestResult)
        {
            RequestManager.Instance.ProcessRequestResult(requestResult);
        }
    }
}
