using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Models.AccountInformation
{
    /// <summary>
    /// Risk limits of a trading account that every market has, in the market's price type.
    /// </summary>
    public class RiskInfoModel<TPrice> : ReactiveObject
        where TPrice : struct
    {
        #region Properties

        [Reactive] public string RiskInfoName { get; set; }

        /// <summary>
        /// Maximum buying power of the account.
        /// </summary>
        [Reactive] public TPrice MaxBp { get; set; }

        [Reactive] public TPrice BpMultiplier { get; set; }

        [Reactive] public bool UseBpMultiplier { get; set; }

        [Reactive] public TPrice MaxLossPerDay { get; set; }

        /// <summary>
        /// Loss at which the account's positions are closed.
        /// </summary>
        [Reactive] public TPrice AutoClose { get; set; }

        [Reactive] public bool CancelPendingsOnPositionClose { get; set; }

        #endregion
    }
}
