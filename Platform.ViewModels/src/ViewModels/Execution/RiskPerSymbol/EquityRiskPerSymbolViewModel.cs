/*
 * Builds one grid row per symbol from the records of the risk per symbol service.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

using DynamicData;

using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Models.Proxy;

using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Execution.RiskPerSymbol
{
    /// <summary>
    /// The risk of each symbol over all linked accounts: one row per symbol summing the accounts'
    /// records.
    /// </summary>
    [Export(typeof(EquityRiskPerSymbolViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EquityRiskPerSymbolViewModel : GridViewModelBase<GridViewSettingsModel>
    {
        [ImportingConstructor]
        public EquityRiskPerSymbolViewModel(EquityRiskPerSymbolService riskPerSymbolService)
        {
            // Group keys the records by Symbol, so each group's cache holds all records of one
            // symbol. The proxy is handed that live cache and sees later changes to it. Once a
            // group empties it is removed, and DisposeMany then disposes its proxy.
            Records = BindRecords(riskPerSymbolService.Records.Connect()
                                                      .Group(record => record.Symbol)
                                                      .Transform(group => new RiskPerSymbolRecordProxy(group.Cache))
                                                      .DisposeMany());
        }

        public ReadOnlyObservableCollection<RiskPerSymbolRecordProxy> Records { get; }
    }
}
