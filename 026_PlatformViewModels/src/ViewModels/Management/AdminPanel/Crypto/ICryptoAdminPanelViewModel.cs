namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Crypto
{
    using Platform.Shared.Settings;
    using Platform.ViewModels.ViewModels.Base;

    /// <summary>
    /// The crypto admin panel: the accounts with their figures and buying power.
    /// </summary>
    public interface ICryptoAdminPanelViewModel : IGridViewModel<GridViewSettingsModel>
    {
    }
}
