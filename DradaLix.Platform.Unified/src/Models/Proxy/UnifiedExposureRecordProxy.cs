using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Platform.Unified.Enums;
using ReactiveUI;

namespace DradaLix.Platform.Unified.Models.Proxy;

/// <summary>
/// Exposure record model for platform.
/// </summary>
public class UnifiedExposureRecordProxy : ReactiveObject, IDisposable
{
    private const int ExposureUpdateTick = 500;
    private IDisposable _subscription;
    private IDisposable _countSubscription;

    /// <summary>
    /// The exposure record.
    /// </summary>

    public ExposureRecordModel ExposureRecord;

    private IObservableCache<ExposureRecordModel, string> Records;
    
    /// <summary>
    /// Creates a proxy over the exposure records of one symbol.
    /// </summary>
    /// <param name="exposureRecord">The exposure records of the symbol.</param>
    public UnifiedExposureRecordProxy(IObservableCache<ExposureRecordModel, string> exposureRecord)
    {
        Records = exposureRecord;

        // The first record supplies the symbol, so the cache must hold at least one item when
        // constructed; an empty cache leaves FirstOrDefault with nothing to read Symbol from.
        Symbol = exposureRecord.Items.FirstOrDefault().Symbol;
        // Symbols shorter than six characters count as stocks and all others as crypto, so a
        // five-letter symbol such as "ABCDE" is a stock and "BTCUSD" is crypto.
        if (Symbol.Length < 6)
        {
            MarketType = UnifiedMarketType.Stocks.ToString();
        }
        else
        {
            MarketType = UnifiedMarketType.Cryptocurrencies.ToString();
        }

        SubscribeRecords();

        // Any add or remove in the cache changes the count and rebuilds every per-record
        // subscription, so records added later also forward their changes.
        _countSubscription = Records.CountChanged.Subscribe(_ => SubscribeRecords());
    }

    private void SubscribeRecords()
    {
        // The old set is disposed first so a record is never listened to twice after a rebuild.
        _subscription?.Dispose();

        var subscriptions = new CompositeDisposable();

        foreach (var record in Records.Items)
        {
            // Changes are collected for 500 ms and only non-empty batches reach the UI thread, so
            // a burst of updates raises each property once per tick.
            subscriptions.Add(record.Changed.Buffer(TimeSpan.FromMilliseconds(ExposureUpdateTick))
                .Where(changes => changes.Count != 0)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(changes =>
                {
                    // Any record change in a batch raises each aggregate property of the proxy once.
                    foreach (var propertyName in new[] { nameof(Size), nameof(LongExposure), nameof(ShortExposure), nameof(NetExposure), nameof(AbsExposure), nameof(AverageOpenPrice), nameof(LongOpenPrice), nameof(ShortOpenPrice), nameof(OpenPnL), nameof(NetTotalValue) })
                    {
                        this.RaisePropertyChanged(propertyName);
                    }
                }));
        }

        _subscription = subscriptions;
    }

    /// <summary>
    /// Market type for specific symbol.
    /// </summary>
    public string MarketType { get; }

    /// <summary>
    /// The symbol of the records.
    /// </summary>
    public string Symbol { get; }

    /// <summary>
    /// Get records shares sum.
    /// </summary>
    public decimal Size
    {
        get
        {
            return Records.Items.Sum(x => x.Shares);
        }
    }

    /// <summary>
    /// Get portfolio long exposure records sum.
    /// </summary>
    public decimal LongExposure
    {
        get
        {
            return Records.Items.Where(side => side.Side is global::DradaLix.Shared.EquityOrderSide.Buy || side.Side is global::DradaLix.Shared.CryptoOrderSide.Buy)
                .Sum(exposure => exposure.Shares * exposure.Price);
        }
    }

    /// <summary>
    /// Get portfolio short exposure records sum.
    /// </summary>
    public decimal ShortExposure
    {
        get
        {
            return Records.Items.Where(side => side.Side is global::DradaLix.Shared.EquityOrderSide.SellShort || side.Side is global::DradaLix.Shared.CryptoOrderSide.Short)
                .Sum(exposure => exposure.Shares * exposure.Price);
        }
    }

    /// <summary>
    /// Get portfolio net exposure records sum.
    /// </summary>
    public decimal NetExposure
    {
        get { return LongExposure - ShortExposure; }
    }

    /// <summary>
    /// Get portfolio absolute exposure records sum.
    /// </summary>
    public decimal AbsExposure
    {
        get { return Math.Abs(NetExposure); }
    }

    /// <summary>
    /// Get average open price of the records.
    /// </summary>
    public decimal AverageOpenPrice
    {
        // Each Open is divided by the total count before summing, e.g. opens 10 and 20 over two
        // records give 5 + 10 = 15.
        get { return Records.Items.Sum(exposure => exposure.Open / (Records.Items.Count())); }
    }

    /// <summary>
    /// Get open price of long records averaged over all records.
    /// </summary>
    public decimal LongOpenPrice
    {
        get
        {
            // Long opens are divided by the count of all records, so one long at 30 among three
            // records contributes 10.
            return Records.Items.Where(side => side.Side is global::DradaLix.Shared.EquityOrderSide.Buy || side.Side is global::DradaLix.Shared.CryptoOrderSide.Buy)
                .Sum(exposure => exposure.Open / (Records.Items.Count()));
        }
    }

    /// <summary>
    /// Get open price of short records averaged over all records.
    /// </summary>
    public decimal ShortOpenPrice
    {
        get
        {
            return Records.Items.Where(side => side.Side is global::DradaLix.Shared.EquityOrderSide.SellShort || side.Side is global::DradaLix.Shared.CryptoOrderSide.Short)
                .Sum(exposure => exposure.Open / (Records.Items.Count()));
        }
    }

    /// <summary>
    /// Get open profit and loss records sum.
    /// </summary>
    public decimal OpenPnL
    {
        // Per record this is OpenPrint minus Price, summed over all records of the symbol.
        get { return Records.Items.Sum(exposure => exposure.OpenPrint - exposure.Price); }
    }

    /// <summary>
    /// Get total profit and loss records sum.
    /// </summary>
    public decimal NetTotalValue
    {
        get { return Records.Items.Sum(exposure => exposure.TotalPl); }
    }

    /// <summary>
    /// Releases both the per-record subscriptions and the count subscription that rebuilds them.
    /// </summary>
    public void Dispose()
    {
        _subscription?.Dispose();
        _countSubscription?.Dispose();
    }
}
