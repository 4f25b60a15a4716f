/*
 * Fans incoming futures account messages out to typed observable streams. FillActionsMap fills the
 * inherited TypeAndAction map with one entry per message type, and each entry casts the untyped
 * message and pushes it into the matching private Subject, whose read-only view is exposed as a
 * public IObservable. The seven subjects are created with the listener and live as long as it
 * does, so subscribers may attach before any message arrives; a plain Subject does not replay, so
 * a message pushed before anyone subscribes is lost to later subscribers.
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
    public sealed class FuturesAccountDataListener : BaseDataListener
    {
        /// <summary>
        /// Each pair keeps the Subject private and publishes it through AsObservable, so outside
        /// code can subscribe but cannot call OnNext, OnError or OnCompleted on it.
        /// </summary>
        private Subject<FuturesAccountsNamesResponse> OnFuturesAccountsNamesResponseSubject { get; } = new Subject<FuturesAccountsNamesResponse>();
        public IObservable<FuturesAccountsNamesResponse> OnFuturesAccountsNamesResponse => OnFuturesAccountsNamesResponseSubject.AsObservable();

        /// <summary>
        /// Its public observable is named OnAllUserFuturesAccountLinksResponse, not after this
        /// property.
        /// </summary>
        private Subject<UserFuturesAccountLinksResponse> OnAllFuturesAccountLinksResponseSubject { get; } = new Subject<UserFuturesAccountLinksResponse>();
        public IObservable<UserFuturesAccountLinksResponse> OnAllUserFuturesAccountLinksResponse => OnAllFuturesAccountLinksResponseSubject.AsObservable();

        private Subject<FuturesAccountInfoUpdate> OnAccountInfoUpdateSubject { get; } = new Subject<FuturesAccountInfoUpdate>();
        public IObservable<FuturesAccountInfoUpdate> OnAccountInfoUpdate => OnAccountInfoUpdateSubject.AsObservable();

        private Subject<UserFuturesAccountLinkInfo> OnUserAccountLinksUpdateSubject { get; } = new Subject<UserFuturesAccountLinkInfo>();
        public IObservable<UserFuturesAccountLinkInfo> OnUserAccountLinksUpdate => OnUserAccountLinksUpdateSubject.AsObservable();

        private Subject<FuturesAccountInfoResponse> OnAccountInfoResponseSubject { get; } = new Subject<FuturesAccountInfoResponse>();
        public IObservable<FuturesAccountInfoResponse> OnAccountInfoResponse => OnAccountInfoResponseSubject.AsObservable();

        private Subject<FuturesLinkedAccountsResponse> OnLinkedAccountsResponseSubject { get; } = new Subject<FuturesLinkedAccountsResponse>();
        public IObservable<FuturesLinkedAccountsResponse> OnLinkedAccountsResponse => OnLinkedAccountsResponseSubject.AsObservable();

        private Subject<FuturesAccountsInfoByGroupIdResponse> OnFuturesAccountsInfoByGroupIdResponseSubject { get; } = new Subject<FuturesAccountsInfoByGroupIdResponse>();
        public IObservable<FuturesAccountsInfoByGroupIdResponse> OnFuturesAccountsInfoByGroupIdResponse => OnFuturesAccountsInfoByGroupIdResponseSubject.AsObservable();

        /// <summary>
        /// Assigns a new dictionary to TypeAndAction on every call, so any entries placed there
        /// earlier are dropped.
        /// </summary>
        protected override void FillActionsMap()
        {
            // Keys are exact runtime types and each action uses a direct cast, so a key paired
            // with the wrong subject throws InvalidCastException; listing a type twice makes the
            // collection initializer throw ArgumentException.
            TypeAndAction = new Dictionary<Type, Action<object>>
            {
                { typeof(FuturesAccountsNamesResponse), msg => OnFuturesAccountsNamesResponseSubject.OnNext((FuturesAccountsNamesResponse) msg)},
                { typeof(UserFuturesAccountLinksResponse), msg => OnAllFuturesAccountLinksResponseSubject.OnNext((UserFuturesAccountLinksResponse) msg)},
                { typeof(FuturesAccountInfoUpdate), msg => OnAccountInfoUpdateSubject.OnNext((FuturesAccountInfoUpdate) msg)},
                { typeof(UserFuturesAccountLinkInfo), msg => OnUserAccountLinksUpdateSubject.OnNext((UserFuturesAccountLinkInfo) msg)},
                { typeof(FuturesAccountInfoResponse), msg => OnAccountInfoResponseSubject.OnNext((FuturesAccountInfoResponse) msg)},
                { typeof(FuturesLinkedAccountsResponse), msg => OnLinkedAccountsResponseSubject.OnNext((FuturesLinkedAccountsResponse) msg)},
                { typeof(FuturesAccountsInfoByGroupIdResponse), msg => OnFuturesAccountsInfoByGroupIdResponseSubject.OnNext((FuturesAccountsInfoByGroupIdResponse) msg)}
            };
        }
    }
}
