/*
 * Combines the equity and crypto exposure caches into one grid with a row per symbol.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

using DynamicData;

using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Unified.Models.Proxy;

using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Management.Exposure
{
    /// <summary>
    /// The unified exposure: the exposure records of the equity and crypto accounts, grouped by
    /// symbol, one unified exposure record proxy per symbol.
    /// </summary>
    [Export(typeof(IExposureViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ExposureViewModel : GridViewModelBase<GridViewSettingsModel>, IExposureViewModel
    {
        [ImportingConstructor]
        public ExposureViewModel(EquityExposureService equityExposureService, CryptoExposureService cryptoExposureService)
        {
            // Or merges the two keyed caches, and a key present in both counts once. Group by
            // Symbol then puts a symbol held in both markets into a single group, and the proxy is
            // handed that group's live cache. An emptied group is removed, and DisposeMany
            // disposes its proxy.
            Records = BindRecords(equityExposureService.Records.Connect()
                                                       .Or(cryptoExposureService.Records.Connect())
                                                       .Group(record => record.Symbol)
                                                       .Transform(group => new UnifiedExposureRecordProxy(group.Cache))
                                                       .DisposeMany());
        }

        public ReadOnlyObservableCollection<UnifiedExposureRecordProxy> Records { get; }
    }
}
