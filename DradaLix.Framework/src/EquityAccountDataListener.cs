/*
 * Exposes account-related messages as seven typed observable streams. Each public stream is a
 * read-only view of a private Subject. FillActionsMap pairs each message type with a handler that
 * casts the incoming object and pushes it into the matching Subject, then stores that map in
 * TypeAndAction. A message found under its type in that map goes through one handler and reaches
 * every current subscriber of one stream.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Framework.Messages;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework
{
    [Export]
    [DradaLixManagementDataListener]
    public sealed class EquityAccountDataListener : BaseDataListener
    {
        /// <summary>
        /// AsObservable hides the Subject, so subscribers can listen but cannot push into or
        /// complete the stream themselves. A plain Subject keeps no history, so a subscriber added
        /// after a message arrives never sees that message.
        /// </summary>
        public IObservable<EquityAccountsNamesResponse> OnAccountsNamesResponse => OnAccountsNamesResponseSubject.AsObservable();
        private Subject<EquityAccountsNamesResponse> OnAccountsNamesResponseSubject { get; } = new Subject<EquityAccountsNamesResponse>();

        /// <summary>
        /// Carries UserEquityAccountLinksResponse messages. The public name and the backing
        /// Subject's name differ, so search for both when tracing this stream.
        /// </summary>
        public IObservable<UserEquityAccountLinksResponse> OnAllUserAccountLinksResponse => OnAllAccountLinksResponseSubject.AsObservable();
        private Subject<UserEquityAccountLinksResponse> OnAllAccountLinksResponseSubject { get; } = new Subject<UserEquityAccountLinksResponse>();

        public IObservable<EquityAccountInfoUpdate> OnAccountInfoUpdate => OnAccountInfoUpdateSubject.AsObservable();
        private Subject<EquityAccountInfoUpdate> OnAccountInfoUpdateSubject { get; } = new Subject<EquityAccountInfoUpdate>();

        public IObservable<UserEquityAccountLinkInfo> OnUserAccountLinksUpdate => OnUserAccountLinksUpdateSubject.AsObservable();
        private Subject<UserEquityAccountLinkInfo> OnUserAccountLinksUpdateSubject { get; } = new Subject<UserEquityAccountLinkInfo>();

        public IObservable<EquityAccountInfoResponse> OnAccountInfoResponse => OnAccountInfoResponseSubject.AsObservable();
        private Subject<EquityAccountInfoResponse> OnAccountInfoResponseSubject { get; } = new Subject<EquityAccountInfoResponse>();

        public IObservable<LinkedEquityAccountsResponse> OnLinkedAccountsResponse => OnLinkedAccountsResponseSubject.AsObservable();
        private Subject<LinkedEquityAccountsResponse> OnLinkedAccountsResponseSubject { get; } = new Subject<LinkedEquityAccountsResponse>();

        public IObservable<EquityAccountsInfoByGroupIdResponse> OnAccountsInfoByGroupIdResponse => OnAccountsInfoByGroupIdResponseSubject.AsObservable();
        private Subject<EquityAccountsInfoByGroupIdResponse> OnAccountsInfoByGroupIdResponseSubject { get; } = new Subject<EquityAccountsInfoByGroupIdResponse>();

        protected override void FillActionsMap()
        {
            // Each type is added once. Dictionary.Add throws ArgumentException if a type is
            // registered twice, so a duplicate line here fails while the map is being filled
            // rather than quietly replacing a handler.
            var actionsMap = new Dictionary<Type, Action<object>>();

            // Each cast targets the same type that is used as the key, so a message found under
            // that key casts cleanly.
            actionsMap.Add(typeof(EquityAccountsNamesResponse), msg => OnAccountsNamesResponseSubject.OnNext((EquityAccountsNamesResponse)msg));
            actionsMap.Add(typeof(UserEquityAccountLinksResponse), msg => OnAllAccountLinksResponseSubject.OnNext((UserEquityAccountLinksResponse)msg));
            actionsMap.Add(typeof(LinkedEquityAccountsResponse), msg => OnLinkedAccountsResponseSubject.OnNext((LinkedEquityAccountsResponse)msg));
            actionsMap.Add(typeof(EquityAccountInfoUpdate), msg => OnAccountInfoUpdateSubject.OnNext((EquityAccountInfoUpdate)msg));
            actionsMap.Add(typeof(UserEquityAccountLinkInfo), msg => OnUserAccountLinksUpdateSubject.OnNext((UserEquityAccountLinkInfo)msg));
            actionsMap.Add(typeof(EquityAccountInfoResponse), msg => OnAccountInfoResponseSubject.OnNext((EquityAccountInfoResponse)msg));
            actionsMap.Add(typeof(EquityAccountsInfoByGroupIdResponse), msg => OnAccountsInfoByGroupIdResponseSubject.OnNext((EquityAccountsInfoByGroupIdResponse)msg));

            TypeAndAction = actionsMap;
        }
    }
}
