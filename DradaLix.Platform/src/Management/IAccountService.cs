/*
 * Declares, for one account record type, the readable state (user, trading account, linked-account
 * cache keyed by string) alongside observable streams announcing changes to each, and the calls
 * that feed them.
 */
using System;
using System.Collections.Generic;
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.UserInformation;

namespace DradaLix.Platform.Management
{
    /// <summary>
    /// The signed-in user, the accounts linked to them and the account they trade on, for one
    /// market.
    /// </summary>
    public interface IAccountService<TAccountInfoRecord>
    {
        UserInfoRecordModel CurrentUser { get; }

        TAccountInfoRecord CurrentAccount { get; }

        IObservableCache<TAccountInfoRecord, string> LinkedAccounts { get; }

        IObservable<TAccountInfoRecord> CurrentAccountChanged { get; }

        IObservable<UserInfoRecordModel> CurrentUserChanged { get; }

        IObservable<TAccountInfoRecord> AccountInfoUpdated { get; }

        /// <summary>
        /// Its payload is a bare EventArgs, so subscribers must read the new set from
        /// LinkedAccounts.
        /// </summary>
        IObservable<EventArgs> LinkedAccountsChanged { get; }

        /// <summary>
        /// Takes the message type UserInfo, whereas CurrentUser and CurrentUserChanged expose
        /// UserInfoRecordModel.
        /// </summary>
        void UpdateCurrentUser(UserInfo userInfo);

        void UpdateCurrentAccount(TAccountInfoRecord accountInfo);

        void ProcessRemovedLinkedAccounts(List<string> removedLinkedAccounts);
    }
}
