/*
 * Keeps an in-memory roster of users split into two observable caches keyed by user name: users
 * with a nonzero admin or manager type, and all others. A full response replaces both caches. A
 * single update either refreshes and refiles an existing user or adds a new one, then pushes that
 * user to UserInfoUpdated subscribers. The shared creation policy gives one instance per
 * container, so every importer sees the same caches.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Linq;
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Extensions;
using DradaLix.Platform.Models.UserInformation;

namespace DradaLix.Platform.Management
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(UserManagementService))]
    public class UserManagementService
    {
        /// <summary>
        /// Emits only from single-user updates; full refreshes through ProcessAllUserInfosResponse
        /// push nothing here.
        /// </summary>
        private readonly System.Reactive.Subjects.Subject<UserInfoRecordModel> _userInfoUpdatedSubject =
            new System.Reactive.Subjects.Subject<UserInfoRecordModel>();

        private readonly SourceCache<UserInfoRecordModel, string> _allNonPrivilegedUsers =
            new SourceCache<UserInfoRecordModel, string>(user => user.UserName);

        private readonly SourceCache<UserInfoRecordModel, string> _allPrivilegedUsers =
            new SourceCache<UserInfoRecordModel, string>(user => user.UserName);


        [ImportingConstructor]
        public UserManagementService()
        {
        }

        public IObservableCache<UserInfoRecordModel, string>
            AllNonPrivilegedUsers => _allNonPrivilegedUsers;

        public IObservableCache<UserInfoRecordModel, string>
            AllPrivilegedUsers => _allPrivilegedUsers;

        public IObservable<UserInfoRecordModel>
            UserInfoUpdated => _userInfoUpdatedSubject.AsObservable();

        public void ProcessUserInfoUpdate(UserInfo userInfo)
        {
            var user = SelectUserByName(userInfo.UserName);
            if (user != null)
            {
                user.Update(userInfo);
                // Removing from both caches before re-adding moves a user whose privilege changed,
                // so it is not left in the old cache.
                _allNonPrivilegedUsers.Remove(user);
                _allPrivilegedUsers.Remove(user);
                AddUser(user);
            }
            else
            {
                user = userInfo.ToUserInfoRecordModel();
                AddUser(user);
            }

            // Fires for both new and existing users; an existing user is changed in place and
            // refiled in the cache that matches its current type.
            _userInfoUpdatedSubject.OnNext(user);
        }

        public void ProcessAllUserInfosResponse(UsersInfoResponse userInfosResponse)
        {
            // Both caches are cleared first, so users missing from the response disappear.
            _allNonPrivilegedUsers.Clear();
            _allPrivilegedUsers.Clear();
            userInfosResponse.UsersInfo
                .Select(userInfo => userInfo.ToUserInfoRecordModel()).ToList()
                .ForEach(AddUser);
        }

        private UserInfoRecordModel SelectUserByName(string userName)
        {
            // Scans the non-privileged cache first, then the privileged one, with an ordinal name
            // match; returns null when neither holds the name.
            return _allNonPrivilegedUsers.Items.FirstOrDefault(user => string.Equals(user.UserName, userName))
                   ?? _allPrivilegedUsers.Items.FirstOrDefault(user => string.Equals(user.UserName, userName));
        }

        private void AddUser(UserInfoRecordModel userInfoRecord)
        {
            // Any nonzero admin or manager type files the user as privileged; AddOrUpdate replaces
            // an entry with the same user name.
            if (userInfoRecord.AdminType != 0 ||
                userInfoRecord.ManagerType != 0)
                _allPrivilegedUsers.AddOrUpdate(userInfoRecord);
            else
                _allNonPrivilegedUsers.AddOrUpdate(userInfoRecord);
        }
    }
}
