using System.Runtime.Serialization;
using Platform.Shared.Colors;

namespace Platform.Shared.Models
{
    /// <summary>
    /// The background and foreground colour of grid rows of one record type.
    /// </summary>
    [DataContract]
    public class RecordColorModel
    {
        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public ColorModel BackColor { get; set; }

        [DataMember]
        public ColorModel ForeColor { get; set; }
    }
}
