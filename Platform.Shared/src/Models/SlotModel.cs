using System.Runtime.Serialization;

namespace Platform.Shared.Models
{
    /// <summary>
    /// A link slot: widgets in the same slot follow each other's symbol. Id 0 is no slot.
    /// </summary>
    [DataContract]
    public class SlotModel
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public string ColorName { get; set; }

        [DataMember]
        public RgbColor RgbColor { get; set; }

        [DataMember]
        public bool IsDefault { get; set; }
    }
}
