namespace DradaLix.Manifest.Common
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Information about manifest item.
    /// </summary>
    [DataContract]
    public class ManifestItemInfo
    {
        /// <summary>
        /// Item name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Path to the item starting from the bucket root.
        /// </summary>
        [DataMember]
        public string RelativePath { get; set; }

        /// <summary> The URL. </summary>
        [DataMember]
        public string Url { get; set; }

        /// <summary>
        /// Item size.
        /// </summary>
        [DataMember]
        public long Size { get; set; }

        /// <summary>
        /// Version of the item.
        /// </summary>
        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Check sum of the item.
        /// </summary>
        [DataMember]
        public string Checksum { get; set; }
    }
}
