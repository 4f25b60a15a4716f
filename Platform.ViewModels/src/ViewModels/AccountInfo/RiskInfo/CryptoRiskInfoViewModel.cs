using System.ComponentModel.Composition;

using DradaLix.Platform.Crypto.Management;
using DradaLix.Platform.Crypto.Models.AccountInformation;

namespace Platform.ViewModels.ViewModels.AccountInfo.RiskInfo
{
    /// <summary>
    /// The risk limits (auto-close, maximum values) of the current crypto account.
    /// </summary>
    [Export(typeof(CryptoRiskInfoViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoRiskInfoViewModel : AccountInfoViewModelBase<CryptoAccountInfoRecordModel>
    {
        [ImportingConstructor]
        public CryptoRiskInfoViewModel(CryptoAccountService accountService)
            : base(accountService)
        {
        }
    }
}
