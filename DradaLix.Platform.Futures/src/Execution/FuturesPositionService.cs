/*
 * Maintains the shared list of futures positions from position messages. Loading history replaces
 * the whole list, while history for newly linked accounts is merged into it. A live position is
 * looked up by account name and symbol. If none is found, a record is created. Otherwise the
 * record is updated in place and refreshed so list subscribers see the change.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Execution;
using DradaLix.Platform.Futures.Models.ExecutionData;

namespace DradaLix.Platform.Futures.Execution {
    [Export(typeof(FuturesPositionService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class FuturesPositionService : PositionService<FuturesPositionRecordModel, FuturesPosition> {
        public override void ProcessHistory(List<FuturesPosition> positionHistory) {
            // Clearing and adding inside one Edit lets subscribers get a single change set rather
            // than seeing an empty list in between.
            records.Edit(innerList => {
                innerList.Clear();
                IEnumerable<FuturesPositionRecordModel> positions = positionHistory.Select(FuturesPositionRecordModel.Create);
                innerList.AddOrUpdate(positions);
            });
        }
        public override void ProcessPosition(FuturesPosition position) {
            FuturesPositionRecordModel? model = GetPositionRecordModel(position.AccountName, position.Symbol);
            if (model == null) {
                FuturesPositionRecordModel newPosition = FuturesPositionRecordModel.Create(position);
                records.Edit(innerList => { innerList.AddOrUpdate(newPosition); });
            }
            else {
                model.UpdatePosition(position);
                // The model is changed in place, so Refresh is what tells observers to re-read it.
                records.Refresh(model);
            }
        }

        public void ProcessPositionOpen(FuturesPositionOpenUpdate positionOpen) {
            FuturesPositionRecordModel? model = GetPositionRecordModel(positionOpen.AccountName, positionOpen.Symbol);
            // An open update for an unknown position is dropped, and unlike ProcessPosition no
            // Refresh follows the update.
            model?.UpdatePosition(positionOpen);
        }
        public override void ProcessNewLinkedAccountsHistory(List<FuturesPosition> positionHistory) {
            IEnumerable<FuturesPositionRecordModel> positions = positionHistory.Select(FuturesPositionRecordModel.Create);
            records.Edit(innerList => {
                innerList.AddOrUpdate(positions);
            });
        }
    }
}
