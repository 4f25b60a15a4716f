using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Crypto
{
    /// <summary>
    /// The crypto admin panel: the accounts with their figures and buying power.
    /// </summary>
    public interface ICryptoAdminPanelViewModel : IGridViewModel<GridViewSettingsModel>
    {
    }
}
