namespace Platform.ViewModels.ViewModels.Execution.Activity
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;

    using DynamicData;

    using DradaLix.Platform.Crypto.Execution;
    using DradaLix.Platform.Equity.Execution;
    using DradaLix.Platform.Models.ExecutionData;

    using Platform.Shared.Settings;
    using Platform.ViewModels.ViewModels.Base;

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
        public ActivityViewModel(TService activityService)
        {
            Records = BindRecords(GetRecords(activityService).Connect());
        }

        /// <summary>
        /// Asks the view to show the entries of one account only.
        /// </summary>
        public event Action<string> ApplyFilter;

        public ReadOnlyObservableCollection<ActivityRecordModel> Records { get; }

        public void FilterByAccount(string accountName)
        {
            ApplyFilter?.Invoke(accountName);
        }

        private static IObservableList<ActivityRecordModel> GetRecords(TService activityService)
        {
            if (activityService is IEquityActivityService equityActivityService)
            {
                return equityActivityService.Records;
            }

            return ((ICryptoActivityService)activityService).Records;
        }
    }
}
