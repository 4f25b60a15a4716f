namespace DradaLix.Manifest.Common
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Data about availiable updates.
    /// </summary>
    [DataContract]
    public class ManifestInfo
    {
        /// <summary>
        /// List of items that could belong to the updated item or new added items
        /// </summary>
        [DataMember]
        public List<ManifestItemInfo> UpdateItems { get; set; }

        /// <summary>
        /// Value indicating whether the update is mandatory or optional
        /// </summary>
        [DataMember]
        public bool IsMandatory { get; set; }
    }
}
