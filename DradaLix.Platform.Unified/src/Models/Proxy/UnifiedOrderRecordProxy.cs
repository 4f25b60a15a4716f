/*
 * Presents one equity or crypto order record through a single set of read-only properties, so
 * records from both markets can be displayed the same way. Each constructor stores the record,
 * fixes the market type label and subscribes to the record's Changed stream. Changes are collected
 * over 500 ms windows and then, on the main thread scheduler, PropertyChanged is raised on this
 * proxy under the same property names. Getters read OriginalOrderRecordModel on every call and
 * branch on its runtime type. Dispose ends the change subscription.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using DradaLix.Platform.Crypto.Models.ExecutionData;
using DradaLix.Platform.Enums;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Extensions;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Platform.Unified.Enums;
using ReactiveUI;

namespace DradaLix.Platform.Unified.Models.Proxy;

/// <summary>
/// Order record model for platform.
/// </summary>
public class UnifiedOrderRecordProxy : ReactiveObject, IDisposable
{
    /// <summary>
    /// Buffer window in milliseconds. Within one window, any number of changes to a property yields
    /// a single notification for that property.
    /// </summary>
    private const int OrderUpdateTick = 500;
    /// <summary>
    /// Set once by whichever constructor runs. It is disposed in Dispose, which stops the relay of
    /// record changes.
    /// </summary>
    private readonly IDisposable _subscription;

    //--------------------------Equity--------------------------------//
    public UnifiedOrderRecordProxy(EquityOrderRecordModel orderRecord)
    {
        OriginalOrderRecordModel = orderRecord;
        MarketType = UnifiedMarketType.Stocks.ToString();
        // Buffer emits a list at the end of every window, even an empty one, so empty lists are
        // filtered out before the hop to the main thread scheduler.
        _subscription = orderRecord.Changed.Buffer(TimeSpan.FromMilliseconds(OrderUpdateTick))
            .Where(changes => changes.Count != 0)
            .ObserveOn(RxApp.MainThreadScheduler)
            .Subscribe(changes =>
            {
                // Distinct collapses repeated names: three updates to RemainShares inside one
                // window raise RemainShares once. Only proxy properties whose names match the
                // record's changed names get refreshed this way.
                foreach (var propertyName in changes.Select(change => change.PropertyName).Distinct())
                {
                    this.RaisePropertyChanged(propertyName);
                }
            });
    }

    #region Record Properties
   
    public string MarketType { get; }

    public string AccountName
    {
        get
        {
            // Every type-branching getter here follows the same pattern: an equity check first,
            // then crypto, and a fallback of string.Empty, or null for the object-typed getters,
            // when the record is neither.
            if (OriginalOrderRecordModel is EquityOrderRecordModel equityCandidate)
                return equityCandidate.AccountName;
            if (OriginalOrderRecordModel is CryptoOrderRecordModel cryptoCandidate)
                return cryptoCandidate.AccountName;
            else
                return string.Empty;
        }
    }

    public string ClientOrderId
    {
        get
        {
            if (OriginalOrderRecordModel is EquityOrderRecordModel equityCandidate)
                return equityCandidate.ClientOrderId;
            if (OriginalOrderRecordModel is CryptoOrderRecordModel cryptoCandidate)
                return cryptoCandidate.ClientOrderId;
            else
                return string.Empty;
        }
    }

    public long TicketNo
    {
        get { return OriginalOrderRecordModel.TicketNo; }
    }

    public string Symbol
    {
        get
        {
            if (OriginalOrderRecordModel is EquityOrderRecordModel equityCandidate)
                return equityCandidate.Symbol;
            if (OriginalOrderRecordModel is CryptoOrderRecordModel cryptoCandidate)
                return cryptoCandidate.Symbol;
            else
                return string.Empty;
        }
    }

    public string EntryPrice
    {
        get
        {
            // Equity prices are formatted as currency with two decimals and crypto prices with
            // six, using the current culture. For example, 12.5 shows as $12.50 for equity and
            // $12.500000 for crypto under an en-US culture.
            if (OriginalOrderRecordModel is EquityOrderRecordModel equityCandidate)
                return equityCandidate.EntryPrice.SafeCastToDecimal().ToString("C2");
            if (OriginalOrderRecordModel is CryptoOrderRecordModel cryptoCandidate)
                return cryptoCandidate.EntryPrice.ToString("C6");
            else
                return string.Empty;
        }
    }

    public string StopPrice
    {
        get
        {
            if (OriginalOrderRecordModel is EquityOrderRecordModel equityCandidate)
                return equityCandidate.StopPrice.SafeCastToDecimal().ToString("C2");
            if (OriginalOrderRecordModel is CryptoOrderRecordModel cryptoCandidate)
                return cryptoCandidate.StopPrice.ToString("C6");
            else
                return string.Empty;
        }
    }

    public string Route
    {
        get
        {
            if (OriginalOrderRecordModel is EquityOrderRecordModel equityCandidate)
                return equityCandidate.Route;
            // A crypto exchange that is null or "ALL" is shown as "SMART", and any other value
            // passes through unchanged. For example, "ALL" becomes "SMART".
            if (OriginalOrderRecordModel is CryptoOrderRecordModel cryptoCandidate)
                return cryptoCandidate.Exchange is null or "ALL" ? "SMART" : cryptoCandidate.Exchange;
            else
                return string.Empty;
        }
    }

    public string EntryShares
    {
        get
        {
            // F0 rounds equity share counts to whole numbers, while crypto uses F6. For example, a
            // crypto quantity of 0.5 shows as "0.500000".
            if (OriginalOrderRecordModel is EquityOrderRecordModel equityCandidate)
                return equityCandidate.EntryShares.ToString("F0");
            if (OriginalOrderRecordModel is CryptoOrderRecordModel cryptoCandidate)
                return cryptoCandidate.EntryShares.ToString("F6");
            else
                return string.Empty;
        }
    }

    public string RemainShares
    {
        get
        {
            if (OriginalOrderRecordModel is EquityOrderRecordModel equityCandidate)
                return equityCandidate.RemainShares.ToString("F0");
            if (OriginalOrderRecordModel is CryptoOrderRecordModel cryptoCandidate)
                return cryptoCandidate.RemainShares.ToString("F6");
            else
                return string.Empty;
        }
    }

    public string FilledShares
    {
        get
        {
            if (OriginalOrderRecordModel is EquityOrderRecordModel equityCandidate)
                return equityCandidate.FilledShares.ToString("F0");
            if (OriginalOrderRecordModel is CryptoOrderRecordModel cryptoCandidate)
                return cryptoCandidate.FilledShares.ToString("F6");
            else
                return string.Empty;
        }
    }

    public bool IsHidden
    {
        get { return OriginalOrderRecordModel.IsHidden; }
    }

    public DateTime GenerateTime
    {
        get { return OriginalOrderRecordModel.GenerateTime; }
    }

    public DateTime LastUpdateTime
    {
        get { return OriginalOrderRecordModel.LastUpdateTime; }
    }

    /// <summary>
    /// Returned as object because the equity and crypto records expose different side types.
    /// Callers must inspect the runtime type, and null means the record is neither kind.
    /// </summary>
    public object Side
    {
        get
        {
            if (OriginalOrderRecordModel is EquityOrderRecordModel equityCandidate)
                return equityCandidate.Side;
            if (OriginalOrderRecordModel is CryptoOrderRecordModel cryptoCandidate)
                return cryptoCandidate.Side;
            else
                return null;
        }
    }

    public object Type
    {
        get
        {
            if (OriginalOrderRecordModel is EquityOrderRecordModel equityCandidate)
                return equityCandidate.Type;
            if (OriginalOrderRecordModel is CryptoOrderRecordModel cryptoCandidate)
                return cryptoCandidate.Type;
            else
                return null;
        }
    }

    public object TimeInForce
    {
        get
        {
            if (OriginalOrderRecordModel is EquityOrderRecordModel equityCandidate)
                return equityCandidate.TimeInForce;
            if (OriginalOrderRecordModel is CryptoOrderRecordModel cryptoCandidate)
                return cryptoCandidate.TimeInForce;
            else
                return null;
        }
    }

    public OrderStatus Status
    {
        get { return OriginalOrderRecordModel.Status; }
    }

    public string CancelStatus
    {
        get { return OriginalOrderRecordModel.CancelStatus; }
    }
    #endregion

    //-------------Crypto--------------------------------//
    public UnifiedOrderRecordProxy(CryptoOrderRecordModel orderRecord)
    {
        // Same change relay as the equity constructor; only the market type label differs.
        OriginalOrderRecordModel = orderRecord;
        MarketType = UnifiedMarketType.Cryptocurrencies.ToString();
        _subscription = orderRecord.Changed.Buffer(TimeSpan.FromMilliseconds(OrderUpdateTick))
            .Where(changes => changes.Count != 0)
            .ObserveOn(RxApp.MainThreadScheduler)
            .Subscribe(changes =>
            {
                foreach (var propertyName in changes.Select(change => change.PropertyName).Distinct())
                {
                    this.RaisePropertyChanged(propertyName);
                }
            });
    }

    /// <summary>
    /// The original record data.
    /// </summary>
    public readonly OrderRecordModel OriginalOrderRecordModel;
    /// <summary>
    /// Ends the change relay so no further notifications are raised. The wrapped record itself is
    /// not disposed here.
    /// </summary>
    public void Dispose()
    {
        _subscription?.Dispose();
    }
}
