/*
 * Exports a fresh account summary view model for each import, built over the equity AccountService
 * and using EquityAccountInfoRecordModel as its record type; the class adds no members of its own
 * beyond its constructor.
 */
using System.ComponentModel.Composition;

using DradaLix.Platform.Equity.Management;
using DradaLix.Platform.Equity.Models.AccountInformation;

namespace Platform.ViewModels.ViewModels.AccountInfo.AccountSummary.Simple
{
    /// <summary>
    /// The simple account summary over the equity account service.
    /// </summary>
    [Export(typeof(IAccountSummarySimpleViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AccountSummarySimpleViewModel : AccountInfoViewModelBase<EquityAccountInfoRecordModel>, IAccountSummarySimpleViewModel
    {
        /// <summary>
        /// MEF calls this for every import, since the part is NonShared, and hands the account
        /// service straight to the base.
        /// </summary>
        [ImportingConstructor]
        public AccountSummarySimpleViewModel(AccountService accountService)
            : base(accountService)
        {
        }
    }
}
