/*
 * Keeps the crypto exposure records in the inherited records collection in step with position
 * messages. A full history replaces every record in one edit, while history for new linked
 * accounts adds or overwrites records without clearing. Live position and open updates mutate the
 * record found by account and symbol, then call Refresh so observers see the in-place change.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Execution;
using DradaLix.Platform.Crypto.Models.ExecutionData;
using DradaLix.Platform.Models.ExecutionData;
using MoreLinq;
using ReactiveUI;

namespace DradaLix.Platform.Crypto.Execution
{
	[Export(typeof(CryptoExposureService))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public sealed class CryptoExposureService : ExposureService<ExposureRecordModel, CryptoPosition>
	{
		public override void ProcessHistory(List<CryptoPosition> positionHistory)
		{
			records.Edit(innerList =>
			{
				// Clear and add run in one Edit, so subscribers get a single change set rather
				// than an empty collection followed by the reload.
				innerList.Clear();

				IEnumerable<CryptoExposureRecordModel> positions = positionHistory.Select(CryptoExposureRecordModel.Create);

				innerList.AddOrUpdate(positions);
			});
		}

		internal void ProcessRiskPerSymbolOpen(CryptoPositionOpenUpdate positionOpen)
		{
			// The cast requires the record found by account and symbol to be a
			// CryptoExposureRecordModel; an open update with no matching record is ignored.
			CryptoExposureRecordModel mainRecord = (CryptoExposureRecordModel)GetExposureRecordModel(positionOpen.AccountName, positionOpen.Symbol);
			if (mainRecord != null)
			{
				mainRecord.UpdateExposure(positionOpen);
				records.Refresh(mainRecord);
			}
		}

		public override void ProcessNewLinkedAccountsHistory(List<CryptoPosition> positionHistory)
		{
			IEnumerable<CryptoExposureRecordModel> positions = positionHistory.Select(CryptoExposureRecordModel.Create);

			records.Edit(innerList =>
			{
				// Without a Clear, records of accounts already loaded stay, and an entry with an
				// existing key is overwritten.
				innerList.AddOrUpdate(positions);
			});
		}

		public override void ProcessExposure(CryptoPosition RiskPerSymbol)
		{
			CryptoExposureRecordModel record = (CryptoExposureRecordModel)GetExposureRecordModel(RiskPerSymbol.AccountName, RiskPerSymbol.Symbol);
			if (record == null)
			{
				CryptoExposureRecordModel newPosition = CryptoExposureRecordModel.Create(RiskPerSymbol);

				records.Edit(innerList =>
				{
					innerList.AddOrUpdate(newPosition);
				});
			}
			else
			{
				// Mutating the record in place raises no collection change, so Refresh is what
				// notifies subscribers.
				record.UpdateExposure(RiskPerSymbol);
				records.Refresh(record);
			}

		}
	}
}
