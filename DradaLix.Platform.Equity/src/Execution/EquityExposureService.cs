/*
 * Keeps the shared exposure records in step with equity position data. A full history replaces
 * every record, a linked-account history merges records in, and a single update either changes the
 * record found for its account and symbol or adds a new one. Records changed in place are passed
 * to Refresh so that observers of the collection see the change.
 */
using DynamicData;
using DradaLix.Framework.Data;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Execution;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Models.ExecutionData;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace DradaLix.Platform.Equity.Execution
{
    /// <summary>
    /// Equity <see cref="ExposureService{TRecordModel, TPosition}"/> implementation
    /// </summary>
    [Export(typeof(EquityExposureService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class EquityExposureService : ExposureService<ExposureRecordModel, EquityPosition>
    {
        /// <inheritdoc/>
        public override void ProcessHistory(List<EquityPosition> positionHistory)
        {
            // Clearing first drops positions missing from the new history; the clear and the adds
            // reach subscribers as separate changes.
            records.Clear();
            records.Edit(innerList =>
            {
                var newItems = positionHistory.Select(EquityExposureRecordModel.Create);
                innerList.AddOrUpdate(newItems);
            });
        }

        /// <summary>
        /// Open updates only adjust a record that already exists; an account and symbol with no
        /// record is ignored, not created.
        /// </summary>
        internal void ProcessRiskPerSymbolOpen(EquityPositionOpenUpdate positionOpen)
        {
            var position = (EquityExposureRecordModel)GetExposureRecordModel(positionOpen.AccountName, positionOpen.Symbol);
            if (position != null)
            {
                position.UpdateExposure(positionOpen);
                records.Refresh(position);
            }
        }

        /// <inheritdoc/>
        public override void ProcessNewLinkedAccountsHistory(List<EquityPosition> positionHistory)
        {
            // Unlike ProcessHistory, existing records are kept and are only added to or
            // overwritten.
            IEnumerable<EquityExposureRecordModel> positions = positionHistory.Select(EquityExposureRecordModel.Create);
            records.Edit(innerList =>
            {
                innerList.AddOrUpdate(positions);
            });
        }

        /// <inheritdoc/>
        public override void ProcessExposure(EquityPosition RiskPerSymbol)
        {
            var position = (EquityExposureRecordModel)GetExposureRecordModel(RiskPerSymbol.AccountName, RiskPerSymbol.Symbol);
            // A first update for an account and symbol creates its record; later updates mutate
            // that record in place.
            if (position is null)
            {
                var newPosition = EquityExposureRecordModel.Create(RiskPerSymbol);
                records.Edit(innerList =>
                {
                    innerList.AddOrUpdate(newPosition);
                });
            }
            else
            {
                position.UpdateExposure(RiskPerSymbol);
                records.Refresh(position);
            }
        }
    }
}
