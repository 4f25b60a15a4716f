using System.ComponentModel.Composition;

using DradaLix.Platform.Crypto.Extensions;
using DradaLix.Platform.Crypto.Management;
using DradaLix.Platform.Crypto.Models.AccountInformation;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Crypto
{
    /// <summary>
    /// Edits the crypto account selected in the admin panel; Apply sends an account info update
    /// request.
    /// </summary>
    [Export(typeof(ICryptoAdminPanelRiskInfoViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoAdminPanelRiskInfoViewModel : AdminPanelRiskInfoViewModelBase<CryptoAccountInfoRecordModel>, ICryptoAdminPanelRiskInfoViewModel
    {
        /// <summary>
        /// The copy goes through the request's account info, so it is a record of its own.
        /// </summary>
        [ImportingConstructor]
        public CryptoAdminPanelRiskInfoViewModel(CryptoAccountsManagementService requestService)
            : base(account => account.ToDradaLixAccountInfo().ToAccountInfoRecordModel(),
                   accountInfo => requestService.SendAccountInfoUpdate(accountInfo.ToDradaLixAccountInfo()))
        {
        }
    }
}
