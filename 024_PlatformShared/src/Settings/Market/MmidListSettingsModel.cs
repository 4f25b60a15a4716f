namespace Platform.Shared.Settings.Market
{
    using System.Collections.ObjectModel;
    using System.Runtime.Serialization;
    using Platform.Shared.Models;

    /// <summary>
    /// The Level2 colours per market maker.
    /// </summary>
    [DataContract]
    public class MmidListSettingsModel
    {
        public MmidListSettingsModel()
        {
            MmidColors = new ObservableCollection<MmidColorModel>();
        }

        [DataMember]
        public ObservableCollection<MmidColorModel> MmidColors { get; set; }
    }
}
