/*
 * Keeps the shared set of crypto positions, one record per account and symbol. A history load
 * replaces the whole set, a linked-account history load merges into it, and a live update adds or
 * changes a single record.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DynamicData;
using DradaLix.Platform.Base.Execution;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Crypto.Models.ExecutionData;

namespace DradaLix.Platform.Crypto.Execution
{
    [Export(typeof(CryptoPositionService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class CryptoPositionService : PositionService<CryptoPositionRecordModel, CryptoPosition>
    {
        public override void ProcessHistory(List<CryptoPosition> positionHistory)
        {
            // Clearing and refilling in one Edit sends subscribers a single batch of changes.
            records.Edit(innerList =>
            {
                innerList.Clear();
                var positions = positionHistory.Select(CryptoPositionRecordModel.Create);
                innerList.AddOrUpdate(positions);
            });
        }

        public override void ProcessPosition(CryptoPosition position)
        {
            // The lookup is by account name and symbol together.
            CryptoPositionRecordModel positionModel = GetPositionRecordModel(position.AccountName, position.Symbol);

            if (positionModel == null)
            {
                var newPosition = CryptoPositionRecordModel.Create(position);
                records.Edit(innerList => 
                {
                    innerList.AddOrUpdate(newPosition);
                });
            }
            else
            {
                positionModel.UpdatePosition(position);
                // Changing the record in place sends no change by itself, so Refresh tells
                // observers to look at it again.
                records.Refresh(positionModel);
            }
        }


        public void ProcessPositionOpen(CryptoPositionOpenUpdate positionOpen)
        {
            CryptoPositionRecordModel positionModel = GetPositionRecordModel(positionOpen.AccountName, positionOpen.Symbol);

            // An open update with no matching record is dropped; no new record is created here.
            positionModel?.UpdatePosition(positionOpen);               
        }


        public override void ProcessNewLinkedAccountsHistory(List<CryptoPosition> positionHistory)
        {
            var positions = positionHistory.Select(CryptoPositionRecordModel.Create);
            // No Clear here, so positions already held for other accounts stay in the set.
            records.Edit(innerList => innerList.AddOrUpdate(positions));
        }

    }
}
