/*
 * Holds the list of crypto trade records shown to subscribers. History replaces the list, each
 * live trade appends one record, and history for newly linked accounts appends without clearing.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;

using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Crypto.Models;
using DradaLix.Platform.Crypto.Models.ExecutionData;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Execution;
using DynamicData;

namespace DradaLix.Platform.Crypto.Execution
{
    [Export(typeof(CryptoTradeService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class CryptoTradeService : TradeService<CryptoTradeRecordModel, CryptoTrade>
    {
        public override void ProcessHistory(List<CryptoTrade> tradeHistory)
        {
            records.Edit(innerList =>
            {
                innerList.Clear();
                // Clear and refill happen in one Edit, so observers never see the list empty
                // between the two steps.
                innerList.AddRange(tradeHistory.Select(trade => new CryptoTradeRecordModel(trade)));
            });

        }

        /// <summary>
        /// Appends with no check for an existing entry, so the same trade sent twice is listed
        /// twice.
        /// </summary>
        public override void ProcessTrade(CryptoTrade trade) => records.Add(new CryptoTradeRecordModel(trade));


        public override void ProcessNewLinkedAccountsHistory(List<CryptoTrade> tradeHistory)
        {
            records.Edit(innerList =>
            {
                innerList.AddRange(tradeHistory.Select(trade => new CryptoTradeRecordModel(trade)));
            });
        }




    }
}
