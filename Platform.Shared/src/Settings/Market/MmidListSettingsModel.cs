/*
 * Holds the per-market-maker colour list. The constructor starts it as an empty collection, but
 * DataContractSerializer runs no constructors, so data read without MmidColors leaves the list
 * null.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Platform.Shared.Settings.Market
{
    /// <summary>
    /// The Level2 colours per market maker.
    /// </summary>
    [DataContract]
    public class MmidListSettingsModel
    {
        public MmidListSettingsModel()
        {
            MmidColors = new ObservableCollection<MmidColorSettingsModel>();
        }

        [DataMember]
        public ObservableCollection<MmidColorSettingsModel> MmidColors { get; set; }
    }
}
