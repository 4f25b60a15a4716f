/*
 * Thin wrapper that owns one TimeAndSaleData instance, exposes its observable list of trades and
 * forwards new trade records to it.
 */
using System;
using DynamicData;
using DradaLix.Platform.Futures.Models.MarketData.TimeAndSale;
using DradaLix.Platform.Utility;

namespace DradaLix.Platform.Futures.Utility
{
    public class FuturesTimeAndSaleCache : IDisposable
    {
        private readonly TimeAndSaleData<FuturesTimeAndSaleRecordModel> _timeAndSaleData = new TimeAndSaleData<FuturesTimeAndSaleRecordModel>();
        public IObservableList<FuturesTimeAndSaleRecordModel> TnSRecords => _timeAndSaleData.TnSRecords;

        public void Dispose()
        {
            _timeAndSaleData?.Dispose();
        }

        /// <summary>
        /// Every addition goes through the shared TimeAndSaleData, which fills the list exposed as
        /// TnSRecords.
        /// </summary>
        public void AddTnsRecord(FuturesTimeAndSaleRecordModel record)
        {
            _timeAndSaleData.AddTnsRecord(record);
        }
    }
}
