using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Platform.Shared.Settings.CryptoMarket
{
    /// <summary>
    /// The settings of a crypto board: its grid, the symbols on it and the last symbol added
    /// (shown in the caption).
    /// </summary>
    [DataContract]
    public class CryptoBoardViewSettingsModel : GridViewSettingsModel
    {
        public CryptoBoardViewSettingsModel()
        {
            Symbols = new List<string>();
        }

        [DataMember]
        public string Stock { get; set; }

        [DataMember]
        public List<string> Symbols { get; set; }
    }
}
