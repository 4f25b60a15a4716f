/*
 * Maintains equity position records, one per account and symbol, fed by full history loads,
 * incremental additions for linked accounts, and live position and open-position updates.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Execution;
using DradaLix.Platform.Equity.Models.ExecutionData;

namespace DradaLix.Platform.Equity.Execution;

[Export(typeof(EquityPositionService))]
[PartCreationPolicy(CreationPolicy.Shared)]
public sealed class EquityPositionService : PositionService<EquityPositionRecordModel, EquityPosition>
{
    #region Public Override Methods
    public override void ProcessHistory(List<EquityPosition> positionHistory)
    {
        // Clear and Edit are separate calls, so observers receive an empty cache as its own change
        // before the reloaded positions arrive.
        records.Clear();

        records.Edit(innerList =>
        {
            var historyAsValues = positionHistory.Select(EquityPositionRecordModel.Create);

            innerList.AddOrUpdate(historyAsValues);
        });
    }

    /// <summary>
    /// An unknown account and symbol pair adds a new record. A known one is mutated in place, and
    /// Refresh tells downstream observers to re-evaluate that item, since the mutation alone emits
    /// no change.
    /// </summary>
    public override void ProcessPosition(EquityPosition position)
    {
        // Get Position from this User
        var foundPosition = GetPositionRecordModel(position.AccountName, position.Symbol);

        // If position is not found add it
        if (foundPosition == null)
        {
            var newPosition = EquityPositionRecordModel.Create(position);

            records.Edit(innerList =>
            {
                innerList.AddOrUpdate(newPosition);
            });
        }
        else
        {
            foundPosition.UpdatePosition(position);
            records.Refresh(foundPosition);
        }
    }
    /// <summary>
    /// Only updates a position that already exists, and calls no Refresh. Unknown positions are
    /// ignored.
    /// </summary>
    internal void ProcessPositionOpen(EquityPositionOpenUpdate positionOpen)
    {
        var foundPosition = GetPositionRecordModel(positionOpen.AccountName, positionOpen.Symbol);
        foundPosition?.UpdatePosition(positionOpen);
    }

    /// <summary>
    /// Unlike ProcessHistory, this does not clear first. Existing records stay, and AddOrUpdate
    /// replaces only items whose keys match.
    /// </summary>
    public override void ProcessNewLinkedAccountsHistory(List<EquityPosition> positionHistory)
    {
        var newDbPositions = positionHistory
            .Select(EquityPositionRecordModel.Create);

        records.Edit(innerList =>
        {
            innerList.AddOrUpdate(newDbPositions);
        });
    }
    #endregion
}
