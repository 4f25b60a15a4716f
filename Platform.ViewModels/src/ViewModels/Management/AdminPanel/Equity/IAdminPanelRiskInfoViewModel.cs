using DradaLix.Platform.Equity.Models.AccountInformation;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Equity
{
    /// <summary>
    /// The account info and risk limits of the account selected in the equity admin panel.
    /// </summary>
    public interface IAdminPanelRiskInfoViewModel
    {
        /// <summary>
        /// The copy of the selected account being edited; null while none is selected.
        /// </summary>
        EquityAccountInfoRecordModel AccountInfo { get; }
    }
}
