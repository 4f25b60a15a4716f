/*
 * Turns incoming management messages into two observable streams: FillActionsMap sets the
 * inherited TypeAndAction map so that a UsersInfoResponse is pushed to OnAllUsersInfoResponse and
 * a UserInfo to OnUserInfoUpdate. The subjects stay private and are exposed through AsObservable,
 * so subscribers can listen but cannot push values. Subjects are hot, so a subscriber only sees
 * messages that arrive after it subscribes.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Framework.Messages;

namespace DradaLix.Framework
{
    /// <summary>
    /// The user-management streams of the management channel, shared by every market.
    /// </summary>
    public sealed class CommonManagementDataListener : BaseDataListener
    {
        #region Events

        private Subject<UsersInfoResponse> OnAllUsersInfoResponseSubject { get; } = new Subject<UsersInfoResponse>();

        public IObservable<UsersInfoResponse> OnAllUsersInfoResponse => OnAllUsersInfoResponseSubject.AsObservable();

        private Subject<UserInfo> OnUserInfoUpdateSubject { get; } = new Subject<UserInfo>();

        public IObservable<UserInfo> OnUserInfoUpdate => OnUserInfoUpdateSubject.AsObservable();

        #endregion

        protected override void FillActionsMap()
        {
            TypeAndAction = new Dictionary<Type, Action<object>>
            {
                { typeof(UsersInfoResponse), msg => OnAllUsersInfoResponseSubject.OnNext((UsersInfoResponse)msg) },
                { typeof(UserInfo), msg => OnUserInfoUpdateSubject.OnNext((UserInfo)msg) }
            };
        }
    }
}
