/*
 * Keeps two separate time-and-sale record lists, a regular one and a "plus" one, each in its own
 * TimeAndSaleData, and exposes their observable lists. Each add method feeds only its own list, so
 * a record added through one never appears in the other. Dispose releases both lists.
 */
using System;
using DradaLix.Platform.Equity.Models.MarketData.TimeAndSale;
using DradaLix.Platform.Utility;

namespace DradaLix.Platform.Equity.Utility
{
    public class TimeAndSaleCache : IDisposable
    {
        readonly TimeAndSaleData<EquityTimeAndSaleRecordModel> _timeAndSaleData = new TimeAndSaleData<EquityTimeAndSaleRecordModel>();
        readonly TimeAndSaleData<EquityTimeAndSaleRecordModel> _timeAndSalePlusData = new TimeAndSaleData<EquityTimeAndSaleRecordModel>();

        public DynamicData.IObservableList<EquityTimeAndSaleRecordModel> TnSRecords => _timeAndSaleData.TnSRecords;
        public DynamicData.IObservableList<EquityTimeAndSaleRecordModel> TnSPlusRecords => _timeAndSalePlusData.TnSRecords;

        public void Dispose()
        {
            _timeAndSaleData?.Dispose();
            _timeAndSalePlusData?.Dispose();
        }

        public void AddTnsRecord(EquityTimeAndSaleRecordModel record)
        {
            _timeAndSaleData.AddTnsRecord(record);
        }

        public void AddTnsPlusRecord(EquityTimeAndSaleRecordModel record)
        {
            _timeAndSalePlusData.AddTnsRecord(record);
        }
    }
}
