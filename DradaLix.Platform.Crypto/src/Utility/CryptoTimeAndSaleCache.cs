/*
 * Keeps crypto time-and-sale records in one TimeAndSaleData store. AddTnsRecord passes each record
 * to the store, TnSRecords shows the store's observable list, and Dispose disposes the store. Its
 * parameterless constructor and IDisposable meet the TTimeAndSaleCache constraints of
 * StockProcessor.
 */
using System;
using DynamicData;
using DradaLix.Platform.Crypto.Models.MarketData.TimeAndSale;
using DradaLix.Platform.Utility;

namespace DradaLix.Platform.Crypto.Utility
{
    /// <summary>
    /// Wraps a single time-and-sale store and exposes its list as TnSRecords.
    /// </summary>
    public class CryptoTimeAndSaleCache : IDisposable
    {
        private readonly TimeAndSaleData<CryptoTimeAndSaleRecordModel> _timeAndSaleData = new TimeAndSaleData<CryptoTimeAndSaleRecordModel>();
        public IObservableList<CryptoTimeAndSaleRecordModel> TnSRecords => _timeAndSaleData.TnSRecords;

        public void Dispose()
        {
            _timeAndSaleData?.Dispose();
        }

        public void AddTnsRecord(CryptoTimeAndSaleRecordModel record)
        {
            _timeAndSaleData.AddTnsRecord(record);
        }
    }
}
