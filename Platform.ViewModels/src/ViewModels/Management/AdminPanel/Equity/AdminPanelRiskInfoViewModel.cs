using System.ComponentModel.Composition;

using DradaLix.Platform.Equity.Extensions;
using DradaLix.Platform.Equity.Management;
using DradaLix.Platform.Equity.Models.AccountInformation;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Equity
{
    /// <summary>
    /// Edits the equity account selected in the admin panel; Apply sends an account info update
    /// request.
    /// </summary>
    [Export(typeof(IAdminPanelRiskInfoViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AdminPanelRiskInfoViewModel : AdminPanelRiskInfoViewModelBase<EquityAccountInfoRecordModel>, IAdminPanelRiskInfoViewModel
    {
        /// <summary>
        /// The copy goes through the request's account info, so it is a record of its own.
        /// </summary>
        [ImportingConstructor]
        public AdminPanelRiskInfoViewModel(AccountManagementRequestService requestService)
            : base(account => account.ToDradaLixAccountInfo().ToAccountInfoRecordModel(),
                   accountInfo => requestService.SendAccountInfoUpdate(accountInfo.ToDradaLixAccountInfo()))
        {
        }
    }
}
