using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using Platform.Shared.Models;
using Platform.Shared.Models.Grid;

namespace Platform.Shared.Settings.Market
{
    /// <summary>
    /// The settings of a Level2 widget: the columns of both sides of the book, the order-entry
    /// strip and the routes its hotkey cycles through.
    /// </summary>
    /// <remarks>
    /// The view also reads Stock (a StockInfo), a DradaLix type that is not built yet.
    /// </remarks>
    [DataContract]
    public class Level2SettingsModel
    {
        public Level2SettingsModel()
        {
            AskGridSettings = new GridSettingsModel();
            BidGridSettings = new GridSettingsModel();
            RoutesToIterate = new ObservableCollection<RouteToIterate>();
            MmidListSettings = new MmidListSettingsModel();
        }

        [DataMember]
        public GridSettingsModel AskGridSettings { get; set; }

        [DataMember]
        public GridSettingsModel BidGridSettings { get; set; }

        /// <summary>
        /// Let the zoom hotkey stretch the floating window.
        /// </summary>
        [DataMember]
        public bool CanResize { get; set; }

        [DataMember]
        public bool IsBuySellSwapped { get; set; }

        [DataMember]
        public bool IsGroupedByPrice { get; set; }

        [DataMember]
        public bool ShowAdvancedOrderEntry { get; set; }

        [DataMember]
        public ObservableCollection<RouteToIterate> RoutesToIterate { get; set; }

        [DataMember]
        public MmidListSettingsModel MmidListSettings { get; set; }
    }
}
