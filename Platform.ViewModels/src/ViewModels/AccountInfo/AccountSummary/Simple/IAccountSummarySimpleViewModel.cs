using DradaLix.Platform.Equity.Models.AccountInformation;

using Platform.Shared.Models.ViewModels;

namespace Platform.ViewModels.ViewModels.AccountInfo.AccountSummary.Simple
{
    /// <summary>
    /// The simple account summary: the figures of the current equity account.
    /// </summary>
    public interface IAccountSummarySimpleViewModel : IViewModelBase
    {
        EquityAccountInfoRecordModel Account { get; }
    }
}
