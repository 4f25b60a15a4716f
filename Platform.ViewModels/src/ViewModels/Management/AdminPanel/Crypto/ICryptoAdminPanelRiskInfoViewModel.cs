using DradaLix.Platform.Crypto.Models.AccountInformation;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Crypto
{
    /// <summary>
    /// The account info and risk limits of the account selected in the crypto admin panel.
    /// </summary>
    public interface ICryptoAdminPanelRiskInfoViewModel
    {
        /// <summary>
        /// The copy of the selected account being edited; null while none is selected.
        /// </summary>
        CryptoAccountInfoRecordModel AccountInfo { get; }
    }
}
