using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Equity
{
    /// <summary>
    /// The equity admin panel: the accounts with their figures and buying power.
    /// </summary>
    public interface IAdminPanelViewModel : IGridViewModel<GridViewSettingsModel>
    {
    }
}
