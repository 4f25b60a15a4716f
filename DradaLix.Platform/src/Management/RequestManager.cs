/*
 * Keeps one process-wide registry of pending requests, keyed by integer Id, each holding the text
 * to show on success and the text to show on failure. A caller registers an Id with AddRequest
 * before its result arrives. ProcessRequestResult then looks the Id up and pushes a (header,
 * message) pair to RequestResponse subscribers. Results for unregistered Ids produce no
 * notification.
 */
using System;
using System.Collections.Concurrent;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Framework.Messages;
using DradaLix.Shared;

namespace DradaLix.Platform.Management
{
    public class RequestManager
    {
        #region Constants

        private const string SuccessHeader = "Request success";
        private const string FailHeader = "Request failed";

        #endregion

        #region Fields

        private static RequestManager _instance;

        /// <summary>
        /// Pending requests keyed by Id; the stored texts are chosen between when that Id's result
        /// arrives.
        /// </summary>
        private readonly ConcurrentDictionary<int, RequestInfo> _requests = new ConcurrentDictionary<int, RequestInfo>();

        /// <summary>
        /// Feeds RequestResponse; each item pairs one of the two header constants with the chosen
        /// message.
        /// </summary>
        private readonly Subject<Tuple<string, string>> _requestResponseSubject = new Subject<Tuple<string, string>>();

        #endregion

        #region Constructors

        /// <summary>
        /// Private, so the only instance comes from Instance.
        /// </summary>
        private RequestManager()
        {

        }

        #endregion

        #region Properties

        /// <summary>
        /// Creates the instance on first access and returns that same object on later calls.
        /// </summary>
        public static RequestManager Instance => _instance ?? (_instance = new RequestManager());

        /// <summary>
        /// Оповещение об обработке запроса ((заголовок, сообщение))
        /// </summary>
        public IObservable<Tuple<string, string>> RequestResponse => _requestResponseSubject.AsObservable();

        #endregion

        #region Public methods

        /// <summary>
        /// Добавление ожидаемого запроса
        /// </summary>
        /// <param name="requestId">Id запроса</param>
        /// <param name="successMessage">Сообщение при успешной обработке запроса</param>
        /// <param name="failMessage">Сообщение при ошибке</param>
        public void AddRequest(int requestId, string successMessage, string failMessage)
        {
            // A duplicate Id raises ArgumentException instead of replacing the texts already
            // stored for that request.
            if (_requests.ContainsKey(requestId))
            {
                throw new ArgumentException($"Request with Id={requestId} is already processing.", nameof(requestId));
            }
            _requests.TryAdd(requestId, new RequestInfo(successMessage, failMessage));
        }

        /// <summary>
        /// Обработка ответа на запрос
        /// </summary>
        /// <param name="requestResult">Результат запроса</param>
        public void ProcessRequestResult(RequestResult requestResult)
        {
            // An unknown Id leaves info null, so the result is dropped without a notification.
            _requests.TryGetValue(requestResult.RequestId, out var info);
            if (info == null)
                return;
            // Any result type other than Success gets the failure header.
            var header = requestResult.RequestResultType == RequestResultType.Success ? SuccessHeader : FailHeader;
            // Example: a failure text of "Order rejected" and a result Message of "Limit exceeded"
            // give "Order rejected Limit exceeded" under "Request failed"; a success ignores the
            // result Message.
            var message = requestResult.RequestResultType == RequestResultType.Success ? info.SuccessMessage : info.FailMessage + " " + requestResult.Message;
            // The entry stays in the dictionary, so each further result with the same Id emits
            // another notification.
            _requestResponseSubject.OnNext(new Tuple<string, string>(header, message));
        }

        #endregion

        #region Nested classes

        /// <summary>
        /// Holds the two texts fixed when AddRequest is called; they cannot be changed afterwards.
        /// </summary>
        private class RequestInfo
        {
            #region Constructors

            public RequestInfo(string successMessage, string failMessage)
            {
                SuccessMessage = successMessage;
                FailMessage = failMessage;
            }

            #endregion

            #region Properties

            public string SuccessMessage { get; }
            public string FailMessage { get; }

            #endregion
        }

        #endregion
    }
}
