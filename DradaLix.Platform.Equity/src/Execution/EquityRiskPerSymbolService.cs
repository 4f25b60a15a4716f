/*
 * Keeps per-symbol risk records for equity positions in step with position data, looking them up
 * by account name and symbol. A full history clears and rebuilds the records, and a history for
 * newly linked accounts merges into them. A position update either adds a record or changes the
 * cached one and raises a refresh.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using DynamicData;

using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Execution;
using DradaLix.Platform.Equity.Models.ExecutionData;

namespace DradaLix.Platform.Equity.Execution
{
    [Export(typeof(EquityRiskPerSymbolService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class EquityRiskPerSymbolService : RiskPerSymbolService<EquityRiskPerSymbolRecordModel, EquityPosition>
    {
        public override void ProcessHistory(List<EquityPosition> positionHistory)
        {
            // Clear runs outside the Edit, so subscribers get the removal and the rebuild as two
            // separate change batches.
            records.Clear();

            records.Edit(
                (innerList) =>
                    {
                        IEnumerable<EquityRiskPerSymbolRecordModel> positions = positionHistory.Select(EquityRiskPerSymbolRecordModel.Create);
                        innerList.AddOrUpdate(positions);
                    });
        }

        internal void ProcessRiskPerSymbolOpen(EquityPositionOpenUpdate positionOpen)
        {
            EquityRiskPerSymbolRecordModel fromCache = GetRiskPerSymbolRecordModel(positionOpen.AccountName, positionOpen.Symbol);
            // With no cached record for this account and symbol, the open update is dropped; only
            // ProcessRiskPerSymbol creates records.
            fromCache?.UpdateRiskPerSymbol(positionOpen);
        }

        public override void ProcessNewLinkedAccountsHistory(List<EquityPosition> positionHistory)
        {
            IEnumerable<EquityRiskPerSymbolRecordModel> positions = positionHistory.Select(EquityRiskPerSymbolRecordModel.Create);
            // Nothing is cleared here: records of other accounts stay, and a record whose key
            // already exists is replaced by the new one.
            records.Edit(innerList => { innerList.AddOrUpdate(positions); });
        }

        public override void ProcessRiskPerSymbol(EquityPosition RiskPerSymbol)
        {
            EquityRiskPerSymbolRecordModel fromCache = GetRiskPerSymbolRecordModel(RiskPerSymbol.AccountName, RiskPerSymbol.Symbol);
            if (fromCache == null)
            {
                EquityRiskPerSymbolRecordModel newPosition = EquityRiskPerSymbolRecordModel.Create(RiskPerSymbol);
                records.Edit(innerList => { innerList.AddOrUpdate(newPosition); });
            }
            else
            {
                fromCache.UpdateRiskPerSymbol(RiskPerSymbol);
                // The record was changed in place, so Refresh is what tells subscribers to re-read
                // it.
                records.Refresh(fromCache);
            }
        }
    }
}
