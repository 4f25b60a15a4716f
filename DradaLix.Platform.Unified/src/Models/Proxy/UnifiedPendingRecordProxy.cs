/*
 * Presents a crypto or equity pending-order record through one set of read-only properties, so
 * both kinds can be bound and shown the same way. Each constructor stores the record, fixes the
 * market label and subscribes to the record's Changed stream. Changes are collected in half-second
 * batches, empty batches are dropped, and on the main-thread scheduler each distinct property name
 * in a batch is raised as PropertyChanged on this proxy. Getters read the record on every call and
 * switch on its concrete type where the two record types differ. Dispose ends the subscription.
 */
using DradaLix.Platform.Crypto.Models.ExecutionData;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Extensions;
using DradaLix.Platform.Unified.Enums;
using DradaLix.Shared;
using DradaLix.Platform.Models.ExecutionData;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace DradaLix.Platform.Unified.Models.Proxy
{
    public class UnifiedPendingRecordProxy : ReactiveObject, IDisposable
    {
        /// <summary>
        /// Batch window in milliseconds: ten changes arriving within one 500 ms window produce a
        /// single round of notifications instead of ten.
        /// </summary>
        private const int PendingUpdateTick = 500;

        /// <summary>
        /// Set by whichever constructor ran; Dispose releases it, after which changes on the record
        /// no longer reach this proxy.
        /// </summary>
        private readonly IDisposable _subscription;

        /// <summary>
        /// Kept as the shared base type, so members specific to one market are reached by
        /// pattern-matching on the concrete record in the getters below.
        /// </summary>
        public readonly PendingOrderRecord OriginalPendingOrder;

        public UnifiedPendingRecordProxy(CryptoPendingOrderRecord pendingOrder)
        {
            OriginalPendingOrder = pendingOrder;
            MarketType = UnifiedMarketType.Cryptocurrencies.ToString();

            // Buffer emits a list at the end of every window, even an empty one, so the Where step
            // stops empty windows from scheduling work on the UI thread.
            _subscription = pendingOrder.Changed
                .Buffer(TimeSpan.FromMilliseconds(PendingUpdateTick))
                .Where(changes => changes.Count != 0)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(changes =>
                {
                    // Distinct collapses repeats within one batch: [RemainShares, FilledShares,
                    // RemainShares] raises PropertyChanged twice, once per name.
                    foreach (var propertyName in changes.Select(change => change.PropertyName).Distinct())
                        this.RaisePropertyChanged(propertyName);
                });
        }

        public UnifiedPendingRecordProxy(EquityPendingOrderRecord pendingOrder)
        {
            OriginalPendingOrder = pendingOrder;
            MarketType = UnifiedMarketType.Stocks.ToString();

            // Same pipeline as the crypto constructor; a change to the batching or threading here
            // needs the same change there.
            _subscription = pendingOrder.Changed
                .Buffer(TimeSpan.FromMilliseconds(PendingUpdateTick))
                .Where(changes => changes.Count != 0)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(changes =>
                {
                    foreach (var propertyName in changes.Select(change => change.PropertyName).Distinct())
                        this.RaisePropertyChanged(propertyName);
                });
        }

        #region Public

        /// <summary>
        /// 市場別
        /// </summary>
        public string MarketType { get; }

        /// <summary>
        /// 帳號名稱
        /// </summary>
        public string AccountName => OriginalPendingOrder.AccountName;

        /// <summary>
        /// 委託單號
        /// </summary>
        public long TicketNo => OriginalPendingOrder.TicketNo;

        /// <summary>
        /// 用戶自編號碼
        /// </summary>
        public string ClientOrderId => OriginalPendingOrder.ClientOrderId;

        /// <summary>
        /// 商品代碼
        /// </summary>
        public string Symbol => OriginalPendingOrder.Symbol;

        /// <summary>
        /// 進場價格
        /// </summary>
        public decimal EntryPrice
        {
            get
            {
                // The equity price goes through SafeCastToDecimal, while the crypto price is
                // returned as it is.
                switch (OriginalPendingOrder)
                {
                    case EquityPendingOrderRecord equityOrder:
                        return equityOrder.EntryPrice.SafeCastToDecimal();

                    case CryptoPendingOrderRecord cryptoOrder:
                        return cryptoOrder.EntryPrice;
                }

                // A record of neither concrete type reads as 0 rather than throwing.
                return 0;
            }
        }

        /// <summary>
        /// 觸發價格
        /// </summary>
        public decimal StopPrice
        {
            get
            {
                // Same dispatch as EntryPrice: the equity value is cast through SafeCastToDecimal
                // and the crypto value is returned unchanged.
                switch (OriginalPendingOrder)
                {
                    case EquityPendingOrderRecord equityOrder:
                        return equityOrder.StopPrice.SafeCastToDecimal();

                    case CryptoPendingOrderRecord cryptoOrder:
                        return cryptoOrder.StopPrice;
                }

                // A record of neither concrete type reads as 0.
                return 0;
            }
        }

        /// <summary>
        /// 路由
        /// </summary>
        public string Route
        {
            get
            {
                switch (OriginalPendingOrder)
                {
                    case EquityPendingOrderRecord equityOrder:
                        return equityOrder.Route;

                    case CryptoPendingOrderRecord cryptoOrder:
                        // A missing crypto exchange, or the value "ALL", is shown as "SMART"; any
                        // other exchange name, such as "X1", is returned unchanged.
                        if (cryptoOrder.Exchange == null || cryptoOrder.Exchange == "ALL")
                            return "SMART";
                        else
                            return cryptoOrder.Exchange;
                }

                // A record of neither concrete type gives an empty route rather than null.
                return string.Empty;
            }
        }

        /// <summary>
        /// 委託方式
        /// </summary>
        public string Method => OriginalPendingOrder.Method;

        /// <summary>
        /// 進場股數
        /// </summary>
        public decimal EntryShares
        {
            get
            {
                // Both record types supply share counts, which are returned here as decimal.
                switch (OriginalPendingOrder)
                {
                    case EquityPendingOrderRecord equityOrder:
                        return equityOrder.EntryShares;

                    case CryptoPendingOrderRecord cryptoOrder:
                        return cryptoOrder.EntryShares;
                }

                return 0;
            }
        }

        /// <summary>
        /// 剩餘股數
        /// </summary>
        public decimal RemainShares
        {
            get
            {
                // Same dispatch as EntryShares; falls back to 0 for other record types.
                switch (OriginalPendingOrder)
                {
                    case EquityPendingOrderRecord equityOrder:
                        return equityOrder.RemainShares;

                    case CryptoPendingOrderRecord cryptoOrder:
                        return cryptoOrder.RemainShares;
                }

                return 0;
            }
        }

        /// <summary>
        /// 成交股數
        /// </summary>
        public decimal FilledShares
        {
            get
            {
                // Same dispatch as EntryShares; falls back to 0 for other record types.
                switch (OriginalPendingOrder)
                {
                    case EquityPendingOrderRecord equityOrder:
                        return equityOrder.FilledShares;

                    case CryptoPendingOrderRecord cryptoOrder:
                        return cryptoOrder.FilledShares;
                }

                return 0;
            }
        }

        /// <summary>
        /// 是否隱藏顯示
        /// </summary>
        public bool IsHidden => OriginalPendingOrder.IsHidden;

        /// <summary>
        /// 委託單成立時間
        /// </summary>
        public DateTime GenerateTime => OriginalPendingOrder.GenerateTime;

        /// <summary>
        /// 最後更新時間
        /// </summary>
        public DateTime LastUpdateTime => OriginalPendingOrder.LastUpdateTime;

        /// <summary>
        /// 交易方向
        /// </summary>
        public object Side
        {
            get
            {
                // Returned as object so one property can carry whichever record's value applies; a
                // consumer must handle both value types and null.
                switch (OriginalPendingOrder)
                {
                    case EquityPendingOrderRecord equityOrder:
                        return equityOrder.Side;

                    case CryptoPendingOrderRecord cryptoOrder:
                        return cryptoOrder.Side;
                }

                return null;
            }
        }

        /// <summary>
        /// 委託單型態
        /// </summary>
        public object Type
        {
            get
            {
                // Same object-typed dispatch as Side, with null for other record types.
                switch (OriginalPendingOrder)
                {
                    case EquityPendingOrderRecord equityOrder:
                        return equityOrder.Type;

                    case CryptoPendingOrderRecord cryptoOrder:
                        return cryptoOrder.Type;
                }

                return null;
            }
        }

        /// <summary>
        /// 有效時間
        /// </summary>
        public object TimeInForce
        {
            get
            {
                // Same object-typed dispatch as Side, with null for other record types.
                switch (OriginalPendingOrder)
                {
                    case EquityPendingOrderRecord equityOrder:
                        return equityOrder.TimeInForce;

                    case CryptoPendingOrderRecord cryptoOrder:
                        return cryptoOrder.TimeInForce;
                }

                return null;
            }
        }

        public void Dispose()
        {
            // Repeated calls are harmless to this code: the same subscription is disposed again,
            // and the null check covers an unset field.
            _subscription?.Dispose();
        }

        #endregion Public
    }
}
