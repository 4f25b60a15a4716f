using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

using DynamicData;

using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Platform.Unified.Enums;

using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

using ReactiveUI;

namespace Platform.ViewModels.ViewModels.Execution.Activity
{
    /// <summary>
    /// The activity log of a market (TService: EquityActivityService, CryptoActivityService or
    /// UnifiedActivityService for both), newest first.
    /// </summary>
    [Export(typeof(ActivityViewModel<>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ActivityViewModel<TService> : GridViewModelBase<GridViewSettingsModel>
        where TService : class
    {
        [ImportingConstructor]
        public ActivityViewModel(TService activityService, IEquityActivityService equityActivityService,
                                 ICryptoActivityService cryptoActivityService)
        {
            Records = BindRecords(GetRecords(activityService, equityActivityService, cryptoActivityService));
        }

        /// <summary>
        /// Asks the view to show the entries of one account only.
        /// </summary>
        public event Action<string> ApplyFilter;

        public ReadOnlyObservableCollection<ActivityRecordModel> Records { get; }

        /// <summary>
        /// The view writes the filter into Settings; the grid's binding then reads it again.
        /// </summary>
        public void FilterByAccount(string accountName)
        {
            ApplyFilter?.Invoke(accountName);
            this.RaisePropertyChanged(nameof(Settings));
        }

        /// <summary>
        /// The engines write into the log behind the market contracts (013's unified log, one for
        /// both markets): the equity and crypto views show their market's entries of it.
        /// </summary>
        private static IObservable<IChangeSet<ActivityRecordModel>> GetRecords(TService activityService,
                                                                               IEquityActivityService equityActivityService,
                                                                               ICryptoActivityService cryptoActivityService)
        {
            switch (activityService)
            {
                case EquityActivityService _:
                    return equityActivityService.Records.Connect().Filter(record => record.MarketType == UnifiedMarketType.Stocks.ToString());
                case CryptoActivityService _:
                    return cryptoActivityService.Records.Connect().Filter(record => record.MarketType == UnifiedMarketType.Cryptocurrencies.ToString());
                default:
                    return ((IEquityActivityService)activityService).Records.Connect();
            }
        }
    }
}
