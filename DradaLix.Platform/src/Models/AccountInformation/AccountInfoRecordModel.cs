using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Models.AccountInformation
{
    /// <summary>
    /// One trading account as the account views show it: its general settings, risk limits and
    /// trading statistic, plus the totals each market works out from them. A new record holds empty
    /// settings, limits and statistic, never null ones.
    /// </summary>
    public abstract class AccountInfoRecordModel<TAccountInfo, TTradingStatistic, TRiskInfo, TPrice, TShares> : ReactiveObject
        where TAccountInfo : AccountInfoModel, new()
        where TTradingStatistic : TradingStatisticModel<TPrice, TShares>, new()
        where TRiskInfo : RiskInfoModel<TPrice>, new()
        where TPrice : struct
        where TShares : struct
    {
        #region Constructors

        protected AccountInfoRecordModel()
        {
            AccountInfoGeneral = new TAccountInfo();
            RiskInfo = new TRiskInfo();
            TradingStatistic = new TTradingStatistic();
        }

        #endregion

        #region Properties

        [Reactive] public TAccountInfo AccountInfoGeneral { get; protected set; }

        [Reactive] public TRiskInfo RiskInfo { get; set; }

        public TTradingStatistic TradingStatistic { get; }

        /// <summary>
        /// The account's name; the key the account services keep records under.
        /// </summary>
        public string AccountName => AccountInfoGeneral.Name;

        public bool IsDeleted => AccountInfoGeneral.IsDeleted;

        public bool UseSmartRoute => AccountInfoGeneral.UseSmartRoute;

        /// <summary>
        /// True while the account is connected on any of the trading devices.
        /// </summary>
        [Reactive] public bool IsConnected { get; private set; }

        [Reactive] public TPrice TotalPnl { get; protected set; }

        [Reactive] public TPrice TotalPnlPrint { get; protected set; }

        [Reactive] public TPrice MaxBP { get; protected set; }

        [Reactive] public TPrice UsedBP { get; protected set; }

        [Reactive] public TPrice AvailableBp { get; protected set; }

        [Reactive] public TPrice CurrentEquity { get; protected set; }

        [Reactive] public TPrice AvblBalance { get; protected set; }

        #endregion

        #region Methods

        public void UpdateConnectionStatus(bool isConnected)
        {
            IsConnected = isConnected;
        }

        #endregion
    }
}
