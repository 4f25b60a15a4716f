/*
 * Routes incoming account-related messages to typed observable streams, one per message type.
 * FillActionsMap builds a dictionary keyed by message type whose actions cast the untyped message
 * and push it into the matching private Subject, then stores that dictionary in the inherited
 * TypeAndAction. Subscribers only ever get AsObservable wrappers, so values enter the streams
 * solely through the map's actions. Seven message types are mapped, each to its own subject.
 */
using System;
using System.Composition;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Framework.Messages;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework
{
    [Export]
    [DradaLixManagementDataListener]
    public sealed class CryptoAccountDataListener : BaseDataListener
    {
        #region Public

        #region Events

        /// <summary>
        /// Each subject is private and fed only by its entry in FillActionsMap; the public property
        /// below exposes it read-only.
        /// </summary>
        private Subject<CryptoAccountsNamesResponse> OnCryptoAccountsNamesResponseSubject { get; } = new();

        private Subject<UserCryptoAccountLinksResponse> OnAllCryptoAccountLinksResponseSubject { get; } = new();

        private Subject<CryptoAccountInfoUpdate> OnAccountInfoUpdateSubject { get; } = new();

        private Subject<UserCryptoAccountLinkInfo> OnUserAccountLinksUpdateSubject { get; } = new();

        private Subject<CryptoAccountInfoResponse> OnAccountInfoResponseSubject { get; } = new();

        private Subject<CryptoLinkedAccountsResponse> OnLinkedAccountsResponseSubject { get; } = new();
        /// <summary>
        /// Same pattern as the subjects above, for replies to group-based account info requests.
        /// </summary>
        private Subject<CryptoAccountsInfoByGroupIdResponse> OnCryptoAccountsInfoByGroupIdResponseSubject { get; } = new();

        /// <summary>
        /// AsObservable hides the Subject, so a subscriber cannot call OnNext, OnError or
        /// OnCompleted on it.
        /// </summary>
        public IObservable<CryptoAccountsNamesResponse> OnCryptoAccountsNamesResponse =>
            OnCryptoAccountsNamesResponseSubject.AsObservable();

        /// <summary>
        /// Despite the differing names, this stream carries UserCryptoAccountLinksResponse messages
        /// pushed through OnAllCryptoAccountLinksResponseSubject.
        /// </summary>
        public IObservable<UserCryptoAccountLinksResponse> OnAllUserCryptoAccountLinksResponse =>
            OnAllCryptoAccountLinksResponseSubject.AsObservable();

        public IObservable<CryptoAccountInfoUpdate> OnAccountInfoUpdate =>
            OnAccountInfoUpdateSubject.AsObservable();

        public IObservable<UserCryptoAccountLinkInfo> OnUserAccountLinksUpdate =>
            OnUserAccountLinksUpdateSubject.AsObservable();

        public IObservable<CryptoAccountInfoResponse> OnAccountInfoResponse =>
            OnAccountInfoResponseSubject.AsObservable();

        public IObservable<CryptoLinkedAccountsResponse> OnLinkedAccountsResponse
            => OnLinkedAccountsResponseSubject.AsObservable();
        
        public IObservable<CryptoAccountsInfoByGroupIdResponse> OnCryptoAccountsInfoByGroupIdResponse =>
            OnCryptoAccountsInfoByGroupIdResponseSubject.AsObservable();
        #endregion

        #endregion
        #region Overrides of BaseDataListener

        protected override void FillActionsMap()
        {
            // Each key is the exact type its action casts to, so a message dispatched under its
            // key always casts successfully; a duplicate key would make the initializer throw
            // ArgumentException when the map is built.
            var map = new System.Collections.Generic.Dictionary<Type, Action<object>>()
            {
                { typeof(CryptoAccountsNamesResponse), msg =>           OnCryptoAccountsNamesResponseSubject.OnNext((CryptoAccountsNamesResponse) msg)          },

                { typeof(UserCryptoAccountLinksResponse), msg =>        OnAllCryptoAccountLinksResponseSubject.OnNext((UserCryptoAccountLinksResponse) msg)     },

                { typeof(CryptoLinkedAccountsResponse), msg =>          OnLinkedAccountsResponseSubject.OnNext((CryptoLinkedAccountsResponse) msg)              },

                { typeof(CryptoAccountInfoUpdate), msg =>               OnAccountInfoUpdateSubject.OnNext((CryptoAccountInfoUpdate) msg)                        },

                { typeof(UserCryptoAccountLinkInfo), msg =>             OnUserAccountLinksUpdateSubject.OnNext((UserCryptoAccountLinkInfo) msg)                 },

                { typeof(CryptoAccountInfoResponse), msg =>             OnAccountInfoResponseSubject.OnNext((CryptoAccountInfoResponse) msg)                    },
                
                { typeof(CryptoAccountsInfoByGroupIdResponse), msg =>   OnCryptoAccountsInfoByGroupIdResponseSubject.OnNext((CryptoAccountsInfoByGroupIdResponse) msg) },

            };
            // The whole map is assigned at once rather than filled entry by entry on
            // TypeAndAction.
            TypeAndAction = map;
        }

        #endregion
    }
}
