using System.ComponentModel.Composition;

using DradaLix.Platform.Equity.Management;
using DradaLix.Platform.Equity.Models.AccountInformation;

namespace Platform.ViewModels.ViewModels.AccountInfo.RiskInfo
{
    /// <summary>
    /// The risk limits (auto-close, maximum values) of the current equity account.
    /// </summary>
    [Export(typeof(EquityRiskInfoViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EquityRiskInfoViewModel : AccountInfoViewModelBase<EquityAccountInfoRecordModel>
    {
        [ImportingConstructor]
        public EquityRiskInfoViewModel(AccountService accountService)
            : base(accountService)
        {
        }
    }
}
