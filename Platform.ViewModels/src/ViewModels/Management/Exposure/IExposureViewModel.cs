using System.Collections.ObjectModel;

using DradaLix.Platform.Unified.Models.Proxy;

using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Management.Exposure
{
    /// <summary>
    /// The unified exposure: a row per symbol over the positions of every account.
    /// </summary>
    public interface IExposureViewModel : IGridViewModel<GridViewSettingsModel>
    {
        ReadOnlyObservableCollection<UnifiedExposureRecordProxy> Records { get; }
    }
}
