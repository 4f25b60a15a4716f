using System;
using System.Collections.ObjectModel;

using DynamicData;

using DradaLix.Platform.Management;

using Platform.Shared.Interfaces;
using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel
{
    /// <summary>
    /// The admin panel of one market: a row per account of the account service (figures and
    /// buying power through the market's admin panel record proxy). The risk info part its view
    /// attaches edits the account of the selected row.
    /// </summary>
    /// <typeparam name="TRecord">The market's account record.</typeparam>
    /// <typeparam name="TProxy">The market's admin panel record proxy.</typeparam>
    public abstract class AdminPanelViewModelBase<TRecord, TProxy> : GridViewModelBase<GridViewSettingsModel>
        where TRecord : class
    {
        #region Constructors

        protected AdminPanelViewModelBase(IAccountService<TRecord> accountService, Func<TRecord, TProxy> createProxy, Func<TProxy, TRecord> recordOf)
        {
            RecordOf = recordOf;

            Records = BindRecords(accountService.LinkedAccounts.Connect()
                                                .Transform(createProxy)
                                                .DisposeMany());
        }

        #endregion

        #region Properties

        public ReadOnlyObservableCollection<TProxy> Records { get; }

        [Reactive]
        public TProxy SelectedRecord { get; set; }

        private Func<TProxy, TRecord> RecordOf { get; }

        #endregion

        #region Methods

        /// <summary>
        /// A risk info part follows the selected row.
        /// </summary>
        public override void AddComponent(IComponent component)
        {
            if (component is AdminPanelRiskInfoViewModelBase<TRecord> riskInfo)
            {
                Subscriptions.Add(this.WhenAnyValue(viewModel => viewModel.SelectedRecord)
                                      .Subscribe(record => riskInfo.SetAccount(record == null ? null : RecordOf(record))));
            }

            base.AddComponent(component);
        }

        #endregion
    }
}
