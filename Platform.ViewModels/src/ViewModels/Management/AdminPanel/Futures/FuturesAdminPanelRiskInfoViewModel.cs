using System.ComponentModel.Composition;

using DradaLix.Platform.Futures.Extensions;
using DradaLix.Platform.Futures.Management;
using DradaLix.Platform.Futures.Models.AccountInformation;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Futures
{
    /// <summary>
    /// Edits the futures account selected in the admin panel; Apply sends an account info update
    /// request.
    /// </summary>
    [Export(typeof(IFuturesAdminPanelRiskInfoViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FuturesAdminPanelRiskInfoViewModel : AdminPanelRiskInfoViewModelBase<FuturesAccountInfoRecordModel>, IFuturesAdminPanelRiskInfoViewModel
    {
        /// <summary>
        /// The copy goes through the request's account info, so it is a record of its own.
        /// </summary>
        [ImportingConstructor]
        public FuturesAdminPanelRiskInfoViewModel(FuturesAccountsManagementService requestService)
            : base(account => account.ToDradaLixAccountInfo().ToAccountInfoRecordModel(),
                   accountInfo => requestService.SendAccountInfoUpdate(accountInfo.ToDradaLixAccountInfo()))
        {
        }
    }
}
