/*
 * Holds an unkeyed list of equity trade records, one built per trade received. A full history
 * clears the list and adds every trade in one batch, and a single trade is appended. A history for
 * newly linked accounts is appended without clearing and with no check against records already
 * present.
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
    [Export(typeof(EquityTradeService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class EquityTradeService : TradeService<EquityTradeRecordModel, EquityTrade>
    {
        public override void ProcessHistory(List<EquityTrade> tradeHistory)
        {
            records.Clear();
            records.Edit(innerList =>
                    innerList.AddRange(tradeHistory.Select(trade => new EquityTradeRecordModel(trade))));
        }

        public override void ProcessTrade(EquityTrade trade)
        {
            records.Add(new EquityTradeRecordModel(trade));
        }

        public override void ProcessNewLinkedAccountsHistory(List<EquityTrade> tradeHistory)
        {
            records.Edit(innerList =>
                    innerList.AddRange(tradeHistory.Select(trade => new EquityTradeRecordModel(trade))));
        }
    }
}
