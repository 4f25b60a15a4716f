using DradaLix.Platform.Futures.Models.AccountInformation;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Futures
{
    /// <summary>
    /// The account info and risk limits of the account selected in the futures admin panel.
    /// </summary>
    public interface IFuturesAdminPanelRiskInfoViewModel
    {
        /// <summary>
        /// The copy of the selected account being edited; null while none is selected.
        /// </summary>
        FuturesAccountInfoRecordModel AccountInfo { get; }
    }
}
