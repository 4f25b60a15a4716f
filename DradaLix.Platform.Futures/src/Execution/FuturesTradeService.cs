/*
 * Keeps the shared list of futures trades, with one record per trade message. Full history
 * replaces the list in one edit. Live trades are appended, and history for newly linked accounts
 * is appended without clearing, so trades already held stay.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Execution;
using DradaLix.Platform.Futures.Models.ExecutionData;

namespace DradaLix.Platform.Futures.Execution {
    [Export(typeof(FuturesTradeService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class FuturesTradeService : TradeService<FuturesTradeRecordModel, FuturesTrade> {
        public override void ProcessHistory(List<FuturesTrade> tradeHistory) {
                records.Edit(innerList => {
                innerList.Clear();
                innerList.AddRange(tradeHistory.Select(trade => new FuturesTradeRecordModel(trade)));
            });
        }

        public override void ProcessTrade(FuturesTrade trade) {
            // There is no duplicate check, so a trade received twice yields two records.
            records.Add(new FuturesTradeRecordModel(trade));
        }

        public override void ProcessNewLinkedAccountsHistory(List<FuturesTrade> tradeHistory) {
            records.Edit(innerList => {
                innerList.AddRange(tradeHistory.Select(trade => new FuturesTradeRecordModel(trade)));
            });
        }
    }
}
