using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Platform.Shared.Settings.Global
{
    /// <summary>
    /// The trading preferences the order-entry widgets and hotkeys read.
    /// </summary>
    [DataContract]
    public class TradingSettingsModel
    {
        #region Constructors

        /// <summary>
        /// The five hotkey tiers start at 0.01, 0.05, 0.10, 0.50 and 1.00 in price and 100, 200,
        /// 500, 1000 and 5000 shares; tier 1 is the step Level1 uses without tiers.
        /// </summary>
        public TradingSettingsModel()
        {
            NumpadEntryTimeDelay = 1000;
            CommandsTiersPriceValues = new Dictionary<int, double>
            {
                { 1, 0.01 }, { 2, 0.05 }, { 3, 0.10 }, { 4, 0.50 }, { 5, 1.00 }
            };
            CommandsTiersSizeValues = new Dictionary<int, int>
            {
                { 1, 100 }, { 2, 200 }, { 3, 500 }, { 4, 1000 }, { 5, 5000 }
            };
        }

        #endregion

        #region Properties

        /// <summary>
        /// Milliseconds the NumPad waits for the next digit of a size.
        /// </summary>
        [DataMember]
        public int NumpadEntryTimeDelay { get; set; }

        /// <summary>
        /// Keep the fast order and fast replace pop-ups open when they lose focus.
        /// </summary>
        [DataMember]
        public bool KeepFastOrderEntryOpen { get; set; }

        /// <summary>
        /// Price step of each hotkey tier (keys 1 to 5).
        /// </summary>
        [DataMember]
        public Dictionary<int, double> CommandsTiersPriceValues { get; set; }

        /// <summary>
        /// Share step of each hotkey tier (keys 1 to 5).
        /// </summary>
        [DataMember]
        public Dictionary<int, int> CommandsTiersSizeValues { get; set; }

        [DataMember]
        public bool CancelPendingsOnDoubleClick { get; set; }

        [DataMember]
        public bool ShowFastOrderEntryOnDoubleClick { get; set; }

        #endregion
    }
}
