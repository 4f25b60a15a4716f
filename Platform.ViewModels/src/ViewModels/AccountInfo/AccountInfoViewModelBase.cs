using System;
using System.Reactive;
using System.Reactive.Linq;

using DradaLix.Platform.Management;

using Platform.Shared.Models.ViewModels;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.AccountInfo
{
    /// <summary>
    /// The base of the account widgets (summaries, risk info): the current account of a market's
    /// account service, followed when it changes or the linked accounts arrive. The account record
    /// itself keeps its figures up to date.
    /// </summary>
    /// <typeparam name="TRecord">The market's account record.</typeparam>
    public abstract class AccountInfoViewModelBase<TRecord> : ReactiveObject, IViewModelBase
        where TRecord : class
    {
        #region Fields

        private readonly IDisposable _subscription;

        #endregion

        #region Constructors

        protected AccountInfoViewModelBase(IAccountService<TRecord> accountService)
        {
            Account = accountService.CurrentAccount;

            _subscription = accountService.CurrentAccountChanged.Select(_ => Unit.Default)
                                          .Merge(accountService.LinkedAccountsChanged.Select(_ => Unit.Default))
                                          .ObserveOn(RxApp.MainThreadScheduler)
                                          .Subscribe(_ => Account = accountService.CurrentAccount);
        }

        #endregion

        #region Properties

        public int Id { get; set; }

        /// <summary>
        /// The account the widget shows; null until the linked accounts arrive.
        /// </summary>
        [Reactive]
        public TRecord Account { get; private set; }

        #endregion

        #region Methods

        public void Dispose()
        {
            _subscription.Dispose();
        }

        #endregion
    }
}
