using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Futures
{
    /// <summary>
    /// The futures admin panel: the accounts with their figures and buying power.
    /// </summary>
    public interface IFuturesAdminPanelViewModel : IGridViewModel<GridViewSettingsModel>
    {
    }
}
