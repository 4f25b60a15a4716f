using System.ComponentModel.Composition;

using DradaLix.Platform.Management;

namespace Platform.ViewModels.ViewModels.AccountInfo.AccountSummary.Extended
{
    /// <summary>
    /// The account summary of a market (TRecord: EquityAccountInfoRecordModel or
    /// CryptoAccountInfoRecordModel): account info, buying power, P&amp;L and balance of the
    /// current account.
    /// </summary>
    [Export(typeof(AccountSummaryViewModel<>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AccountSummaryViewModel<TRecord> : AccountInfoViewModelBase<TRecord>
        where TRecord : class
    {
        [ImportingConstructor]
        public AccountSummaryViewModel(IAccountService<TRecord> accountService)
            : base(accountService)
        {
        }
    }
}
