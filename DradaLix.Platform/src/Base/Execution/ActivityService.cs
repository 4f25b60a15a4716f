using System;
using System.Collections.Generic;
using System.Linq;
using DynamicData;
using DradaLix.Platform.Extensions;
using DradaLix.Platform.Models.ExecutionData;

namespace DradaLix.Platform.Base.Execution
{
    /// <summary>
    /// The activity log of one market, newest first: each message is handed to the handler
    /// registered in TypesResolver for its exact runtime type, which puts its entry on top.
    /// </summary>
    public abstract class ActivityService<TExecutionData>
    {
        #region Fields

        protected readonly SourceList<ActivityRecordModel> records = new SourceList<ActivityRecordModel>();

        #endregion

        #region Constructors

        protected ActivityService()
        {
            TypesResolver = new Dictionary<Type, Action<TExecutionData>>();
        }

        #endregion

        #region Properties

        public IObservableList<ActivityRecordModel> Records => records;

        protected Dictionary<Type, Action<TExecutionData>> TypesResolver { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Drops the entries of accounts no longer linked to the user.
        /// </summary>
        public void ProcessRemovedLinkedAccounts(List<string> accounts)
        {
            records.Edit(innerList => innerList.RemoveMany(innerList.Where(record => accounts.Contains(record.AccountName)).ToList()));
        }

        /// <summary>
        /// Replaces the log with the entries of the history; messages of a type with no handler
        /// are skipped.
        /// </summary>
        protected void ProcessHistory(List<TExecutionData> executionHistory)
        {
            records.Clear();
            Dispatch(executionHistory);
        }

        /// <summary>
        /// Adds the entries of newly linked accounts, then sorts the whole log newest first again.
        /// </summary>
        protected void ProcessNewLinkedAccountsHistory(List<TExecutionData> executionHistory)
        {
            Dispatch(executionHistory);

            records.Edit(innerList =>
            {
                var recordsSorted = innerList.ToList();
                recordsSorted.Sort(ActivityRecordsSortExtension.ActivityItemComparer);

                innerList.Clear();
                innerList.AddRange(recordsSorted);
            });
        }

        private void Dispatch(List<TExecutionData> executionHistory)
        {
            foreach (var executionData in executionHistory)
            {
                if (TypesResolver.TryGetValue(executionData.GetType(), out var process))
                {
                    process(executionData);
                }
            }
        }

        #endregion
    }
}
