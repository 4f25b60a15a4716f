/*
 * Keeps one exposure record per account and symbol, built from futures positions, in the records
 * list inherited from ExposureService. A snapshot replaces the whole list, while history for new
 * accounts is merged into it. Position and open updates change an existing record in place and
 * then call Refresh, so observers of the DynamicData list see the change. Position updates create
 * a missing record, but open updates ignore one.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Execution;
using DradaLix.Platform.Futures.Models.ExecutionData;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Utility;

namespace DradaLix.Platform.Futures.Execution
{
    /// <summary>
    /// Shared gives one instance to every importer, so the engine and any view use the same
    /// records.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(FuturesExposureService))]
    public sealed class FuturesExposureService : ExposureService<ExposureRecordModel, FuturesPosition>
    {
        public override void ProcessHistory(List<FuturesPosition> positionHistory)
        {
            // Clearing and adding inside a single Edit emit one batched change instead of a clear
            // followed by separate adds.
            records.Edit(innerList =>
            {
                innerList.Clear();
                var positions = positionHistory
                    .Select(FuturesExposureRecordModel.Create);
                innerList.AddOrUpdate(positions);
            });
        }

        internal void ProcessRiskPerSymbolOpen(FuturesPositionOpenUpdate positionOpen)
        {
            // The lookup goes by account name and symbol. A null result means there is no record
            // yet, and the open update is dropped.
            var record = (FuturesExposureRecordModel)GetExposureRecordModel(positionOpen.AccountName,
                positionOpen.Symbol);
            if (record != null)
            {
                record.UpdateExposure(positionOpen);
                records.Refresh(record);
            }
        }

        /// <summary>
        /// Nothing is cleared here, so records for accounts that were already linked stay as they
        /// are.
        /// </summary>
        public override void ProcessNewLinkedAccountsHistory(List<FuturesPosition> positionHistory)
        {
            var positions = positionHistory.Select(FuturesExposureRecordModel.Create);
            records.Edit(innerList => { innerList.AddOrUpdate(positions); });
        }

        public override void ProcessExposure(FuturesPosition RiskPerSymbol)
        {
            //Get existing position model
            var existingPosition = (FuturesExposureRecordModel)GetExposureRecordModel(RiskPerSymbol.AccountName,
                RiskPerSymbol.Symbol);

            // A missing record is added through Edit. An existing one is mutated and needs
            // Refresh, because its reference in the list does not change.
            if (existingPosition == null)
            {
                //No position, creation
                var newPosition = FuturesExposureRecordModel.Create(RiskPerSymbol);

                records.Edit(innerList => innerList.AddOrUpdate(newPosition));
            }
            //update
            else
            {
                existingPosition.UpdateExposure(RiskPerSymbol);
                records.Refresh(existingPosition);
            }
        }
    }
}
