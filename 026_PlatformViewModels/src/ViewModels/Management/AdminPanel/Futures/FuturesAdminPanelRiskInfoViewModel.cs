namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Futures
{
    using System.ComponentModel.Composition;

    using DradaLix.Platform.Futures.Extensions;
    using DradaLix.Platform.Futures.Management;
    using DradaLix.Platform.Futures.Models.AccountInformation;

    /// <summary>
    /// Edits the futures account selected in the admin panel; Apply sends an account info update
    /// request.
    /// </summary>
    [Export(typeof(IFuturesAdminPanelRiskInfoViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FuturesAdminPanelRiskInfoViewModel : AdminPanelRiskInfoViewModelBase<FuturesAccountInfoRecordModel>, IFuturesAdminPanelRiskInfoViewModel
    {
        [ImportingConstructor]
        public FuturesAdminPanelRiskInfoViewModel(FuturesAccountsManagementService requestService)
        {
            RequestService = requestService;
        }

        private FuturesAccountsManagementService RequestService { get; }

        /// <summary>
        /// The copy goes through the request's account info, so it is a record of its own.
        /// </summary>
        protected override FuturesAccountInfoRecordModel CreateCopy(FuturesAccountInfoRecordModel account)
        {
            return account.ToDradaLixAccountInfo().ToAccountInfoRecordModel();
        }

        protected override void SendAccountInfoUpdate(FuturesAccountInfoRecordModel accountInfo)
        {
            RequestService.SendAccountInfoUpdate(accountInfo.ToDradaLixAccountInfo());
        }
    }
}
