using System.Runtime.Serialization;
using Platform.Shared.Models.Grid;

namespace Platform.Shared.Settings.CryptoMarket
{
    /// <summary>
    /// The settings of a crypto order book widget: the columns of both sides and the order-entry
    /// strip.
    /// </summary>
    [DataContract]
    public class CryptoOrderBookSettingsModel
    {
        public CryptoOrderBookSettingsModel()
        {
            AskGridSettings = new GridSettingsModel();
            BidGridSettings = new GridSettingsModel();
        }

        [DataMember]
        public GridSettingsModel AskGridSettings { get; set; }

        [DataMember]
        public GridSettingsModel BidGridSettings { get; set; }

        [DataMember]
        public bool IsBuySellSwapped { get; set; }
    }
}
