using System.Runtime.Serialization;

namespace Platform.Shared.Settings.Execution
{
    /// <summary>
    /// The panel state of an order-entry widget (Level1, crypto order entry and order entry
    /// plus).
    /// </summary>
    [DataContract]
    public class OrderEntrySettingsModel
    {
        [DataMember]
        public bool IsBuySellSwapped { get; set; }

        [DataMember]
        public bool ShowAdvancedOrderEntry { get; set; }

        [DataMember]
        public bool ShowLevel1Data { get; set; }
    }
}
