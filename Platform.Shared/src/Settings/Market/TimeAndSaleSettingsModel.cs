using System.Runtime.Serialization;

namespace Platform.Shared.Settings.Market
{
    /// <summary>
    /// The settings of a time and sales widget.
    /// </summary>
    /// <remarks>
    /// The views also read FilterType (DradaLix.Platform.Equity.Enums.TimeAndSaleRecordType) and
    /// Stock (a StockInfo), DradaLix types that are not built yet.
    /// </remarks>
    [DataContract]
    public class TimeAndSaleSettingsModel : GridViewSettingsModel
    {
        /// <summary>
        /// Let the zoom hotkey stretch the floating window.
        /// </summary>
        [DataMember]
        public bool CanResize { get; set; }
    }
}
