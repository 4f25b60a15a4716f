using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;

using DynamicData;

using DradaLix.Platform.Models.UserInformation;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Management.AccountLinking
{
    /// <summary>
    /// A linking control of one market: its users (the regular or the privileged ones), and the
    /// market's accounts assigned and not assigned to the selected user. Assigning or unassigning
    /// sends the user's new account list in a link update request; the lists move when the server
    /// answers with the user's links (through the market's account management).
    /// </summary>
    public abstract class AccountLinkingViewModelBase : ComponentHostViewModelBase, IAccountLinkingViewModelWindowsBase
    {
        #region Constructors

        /// <param name="users">The users the control lists.</param>
        /// <param name="accountLinksChanged">Ticks when any user's links change.</param>
        /// <param name="accounts">The market's accounts.</param>
        /// <param name="selectAssignedAccounts">The accounts linked to a user.</param>
        /// <param name="selectUnassignedAccounts">The market's accounts not linked to a user.</param>
        /// <param name="sendUserAccountLinkUpdate">Sends a user's new account list.</param>
        protected AccountLinkingViewModelBase(IObservableCache<UserInfoRecordModel, string> users,
                                              IObservable<string> accountLinksChanged,
                                              IObservableList<string> accounts,
                                              Func<string, List<string>> selectAssignedAccounts,
                                              Func<string, List<string>> selectUnassignedAccounts,
                                              Action<string, List<string>> sendUserAccountLinkUpdate)
        {
            SelectAssignedAccounts = selectAssignedAccounts;
            SelectUnassignedAccounts = selectUnassignedAccounts;
            SendUserAccountLinkUpdate = sendUserAccountLinkUpdate;

            Subscriptions.Add(users.Connect()
                                   .ObserveOn(RxApp.MainThreadScheduler)
                                   .Bind(out var boundUsers)
                                   .Subscribe());
            Users = boundUsers;

            AssignCommand = ReactiveCommand.Create(Assign);
            UnassignCommand = ReactiveCommand.Create(Unassign);

            Subscriptions.Add(this.WhenAnyValue(viewModel => viewModel.SelectedUser)
                                  .Select(_ => Unit.Default)
                                  .Merge(accountLinksChanged.Select(_ => Unit.Default)
                                                            .Merge(accounts.Connect().Select(_ => Unit.Default))
                                                            .ObserveOn(RxApp.MainThreadScheduler))
                                  .Subscribe(_ => UpdateAccounts()));
        }

        #endregion

        #region Properties

        public ReadOnlyObservableCollection<UserInfoRecordModel> Users { get; }

        [Reactive]
        public UserInfoRecordModel SelectedUser { get; set; }

        public ObservableCollection<string> AssignedAccounts { get; } = new ObservableCollection<string>();

        public ObservableCollection<string> UnassignedAccounts { get; } = new ObservableCollection<string>();

        [Reactive]
        public string SelectedAssignedAccount { get; set; }

        [Reactive]
        public string SelectedUnassignedAccount { get; set; }

        /// <summary>
        /// Links the selected unassigned account to the selected user.
        /// </summary>
        public ReactiveCommand<Unit, Unit> AssignCommand { get; }

        /// <summary>
        /// Unlinks the selected assigned account from the selected user.
        /// </summary>
        public ReactiveCommand<Unit, Unit> UnassignCommand { get; }

        private Func<string, List<string>> SelectAssignedAccounts { get; }

        private Func<string, List<string>> SelectUnassignedAccounts { get; }

        private Action<string, List<string>> SendUserAccountLinkUpdate { get; }

        #endregion

        #region Methods

        public void SetupSelectedUser()
        {
            if (SelectedUser == null)
            {
                SelectedUser = Users.FirstOrDefault();
            }

            UpdateAccounts();
        }

        private void Assign()
        {
            if (SelectedUser == null || SelectedUnassignedAccount == null)
            {
                return;
            }

            SendUserAccountLinkUpdate(SelectedUser.UserName,
                                      SelectAssignedAccounts(SelectedUser.UserName).Append(SelectedUnassignedAccount).ToList());
        }

        private void Unassign()
        {
            if (SelectedUser == null || SelectedAssignedAccount == null)
            {
                return;
            }

            SendUserAccountLinkUpdate(SelectedUser.UserName,
                                      SelectAssignedAccounts(SelectedUser.UserName).Where(account => account != SelectedAssignedAccount).ToList());
        }

        private void UpdateAccounts()
        {
            AssignedAccounts.Clear();
            UnassignedAccounts.Clear();

            if (SelectedUser == null)
            {
                return;
            }

            AssignedAccounts.AddRange(SelectAssignedAccounts(SelectedUser.UserName));
            UnassignedAccounts.AddRange(SelectUnassignedAccounts(SelectedUser.UserName));
        }

        #endregion
    }
}
