/*
 * Presents an equity or crypto trade record through one set of mostly text properties for a
 * combined trades view. Each getter switches on the record's runtime type and applies that
 * market's formatting. Crypto amounts get six decimal places, while equity shares are shown as
 * whole numbers and equity money as two-place currency. Values are read from the record on every
 * access. Unlike the position proxy, this class raises no change notifications, so a bound view
 * refreshes only when it reads the values again.
 */
namespace DradaLix.Platform.Unified.Models.Proxy
{
    using DradaLix.Platform.Extensions;
    using DradaLix.Platform.Models.ExecutionData;
    using DradaLix.Platform.Equity.Models.ExecutionData;
    using DradaLix.Platform.Crypto.Models.ExecutionData;

    public class UnifiedTradesRecordProxy
    {
        /// <summary>
        /// Held as the shared base type. Members common to both models are read straight through,
        /// and the rest are pattern-matched to the concrete model.
        /// </summary>
        public readonly TradeRecordModel TradeRecord;

        public UnifiedTradesRecordProxy(EquityTradeRecordModel tradeRecord)
        {
            this.TradeRecord = tradeRecord;
            // The market type text is fixed by which constructor ran and never changes afterwards.
            this.MarketType = DradaLix.Platform.Unified.Enums.UnifiedMarketType.Stocks.ToString();
        }
        public UnifiedTradesRecordProxy(CryptoTradeRecordModel tradeRecord)
        {
            this.TradeRecord = tradeRecord;
            this.MarketType = DradaLix.Platform.Unified.Enums.UnifiedMarketType.Cryptocurrencies.ToString();
        }

        public string MarketType { get; }
        public string AccountName => this.TradeRecord.Account;
        public string Commission
        {
            get
            {
                switch (this.TradeRecord)
                {
                    case CryptoTradeRecordModel tradeRecord:
                        // Money values are formatted as currency: six decimals for crypto, and two
                        // for equity after SafeCastToDecimal. Example: 1.5 shows as 1.500000 for
                        // crypto and as 1.50 for equity, with the culture's symbol. EntryPrice and
                        // ExecPrice follow the same rule.
                        return tradeRecord.Commission.ToString("C6");
                    case EquityTradeRecordModel tradeRecord:
                        return tradeRecord.Commission.SafeCastToDecimal().ToString("C2");
                    default:
                        return string.Empty;
                }
            }
        }
        public string Method => this.TradeRecord.Method;
        public string RemainShares
        {
            get
            {
                switch (this.TradeRecord)
                {
                    case CryptoTradeRecordModel tradeRecord:
                        // Share counts keep six decimal places for crypto, so 0.25 becomes
                        // "0.250000". Equity counts are formatted with no decimals. EntryShares
                        // and ExecShares do the same.
                        return tradeRecord.RemainShares.ToString("F6");
                    case EquityTradeRecordModel tradeRecord:
                        return tradeRecord.RemainShares.ToString("F0");
                    default:
                        return string.Empty;
                }
            }
        }
        public System.DateTime Time => this.TradeRecord.Time;
        public System.DateTime ServerTime => this.TradeRecord.ServerTime;
        public string UserName => this.TradeRecord.User;
        public string EntryShares
        {
            get
            {
                switch (this.TradeRecord)
                {
                    case CryptoTradeRecordModel tradeRecord:
                        return tradeRecord.EntryShares.ToString("F6");
                    case EquityTradeRecordModel tradeRecord:
                        return tradeRecord.EntryShares.ToString("F0");
                    default:
                        return string.Empty;
                }
            }
        }
        public string EntryPrice
        {
            get
            {
                switch (this.TradeRecord)
                {
                    case CryptoTradeRecordModel tradeRecord:
                        return tradeRecord.EntryPrice.ToString("C6");
                    case EquityTradeRecordModel tradeRecord:
                        return tradeRecord.EntryPrice.SafeCastToDecimal().ToString("C2");
                    default:
                        return string.Empty;
                }
            }
        }
        public string ExecPrice
        {
            get
            {
                switch (this.TradeRecord)
                {
                    case CryptoTradeRecordModel tradeRecord:
                        return tradeRecord.ExecPrice.ToString("C6");
                    case EquityTradeRecordModel tradeRecord:
                        return tradeRecord.ExecPrice.SafeCastToDecimal().ToString("C2");
                    default:
                        return string.Empty;
                }
            }
        }
        public string ExecShares
        {
            get
            {
                switch (this.TradeRecord)
                {
                    case CryptoTradeRecordModel tradeRecord:
                        return tradeRecord.ExecShares.ToString("F6");
                    case EquityTradeRecordModel tradeRecord:
                        return tradeRecord.ExecShares.ToString("F0");
                    default:
                        return string.Empty;
                }
            }
        }
        public string Route
        {
            get
            {
                switch (this.TradeRecord)
                {
                    case CryptoTradeRecordModel tradeRecord:
                        // Crypto trades show their exchange in the route column. A null exchange
                        // or "ALL" is shown as "SMART", and any other exchange name is shown as it
                        // is, so "ALL" becomes "SMART".
                        return tradeRecord.Exchange == null || tradeRecord.Exchange == "ALL" ? "SMART" : tradeRecord.Exchange;
                    case EquityTradeRecordModel tradeRecord:
                        return tradeRecord.Route;
                    default:
                        // Unlike the other text getters, the fallback here is null, not an empty
                        // string.
                        return null;
                }
            }
        }
        public string Symbol => this.TradeRecord.Symbol;
        public long MatchNo => this.TradeRecord.MatchNo;
        public long TicketNo => this.TradeRecord.TicketNo;
        public decimal PNL
        {
            get
            {
                switch (this.TradeRecord)
                {
                    case CryptoTradeRecordModel tradeRecord:
                        return tradeRecord.PNL;
                    case EquityTradeRecordModel tradeRecord:
                        // Equity values are converted with SafeCastToDecimal and crypto values are
                        // returned directly, with zero for any other record type. NetPNL follows
                        // the same rule.
                        return tradeRecord.PNL.SafeCastToDecimal();
                    default:
                        return decimal.Zero;
                }
            }
        }
        public decimal NetPNL
        {
            get
            {
                switch (this.TradeRecord)
                {
                    case CryptoTradeRecordModel tradeRecord:
                        return tradeRecord.NetPNL;
                    case EquityTradeRecordModel tradeRecord:
                        return tradeRecord.NetPNL.SafeCastToDecimal();
                    default:
                        return decimal.Zero;
                }
            }
        }
    }
}
