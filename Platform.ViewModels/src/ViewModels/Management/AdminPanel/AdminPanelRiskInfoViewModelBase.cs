using System;
using System.Reactive;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel
{
    /// <summary>
    /// The account info and risk limits of the account selected in an admin panel. The limits are
    /// edited on a copy of the account (AccountInfo); Apply sends the copy in an account info
    /// update request, the server's result is shown as a management request notification and its
    /// account update reaches the account itself.
    /// </summary>
    /// <typeparam name="TRecord">The market's account record.</typeparam>
    public abstract class AdminPanelRiskInfoViewModelBase<TRecord> : ComponentHostViewModelBase
        where TRecord : class
    {
        #region Constructors

        /// <param name="createCopy">A copy of an account with its own general info and risk limits.</param>
        /// <param name="sendAccountInfoUpdate">Sends an account info update request.</param>
        protected AdminPanelRiskInfoViewModelBase(Func<TRecord, TRecord> createCopy, Action<TRecord> sendAccountInfoUpdate)
        {
            CreateCopy = createCopy;
            SendAccountInfoUpdate = sendAccountInfoUpdate;
            ApplyCommand = ReactiveCommand.Create(Apply);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The copy of the selected account being edited; null while no account is selected.
        /// </summary>
        [Reactive]
        public TRecord AccountInfo { get; private set; }

        public ReactiveCommand<Unit, Unit> ApplyCommand { get; }

        private Func<TRecord, TRecord> CreateCopy { get; }

        private Action<TRecord> SendAccountInfoUpdate { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Starts editing a fresh copy of the account (null: none).
        /// </summary>
        public void SetAccount(TRecord account)
        {
            AccountInfo = account == null ? null : CreateCopy(account);
        }

        private void Apply()
        {
            if (AccountInfo == null)
            {
                return;
            }

            SendAccountInfoUpdate(AccountInfo);
        }

        #endregion
    }
}
