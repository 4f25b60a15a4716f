/*
 * Holds the result of comparing two manifests, the items to delete, add and update, with null
 * lists replaced by empty ones so the counts never fail.
 */
using System.Collections.Generic;
using DradaLix.Manifest.Common;

namespace DradaLix.Update.Common
{
    class UpdateInfo
    {
        /// <summary>
        /// True when any of the three lists is non-empty; deletions alone count as an update.
        /// </summary>
        public bool UpdatesAvailable => ItemsToDelete.Count + ItemsToAdd.Count + ItemsToUpdate.Count > 0;

        public List<ManifestItemInfo> ItemsToDelete { get; }

        public List<ManifestItemInfo> ItemsToAdd { get; }

        public List<ManifestItemInfo> ItemsToUpdate { get; }

        public UpdateInfo(List<ManifestItemInfo> itemsToDelete, List<ManifestItemInfo> itemsToAdd, List<ManifestItemInfo> itemsToUpdate)
        {
            ItemsToDelete = itemsToDelete ?? new List<ManifestItemInfo>();
            ItemsToAdd = itemsToAdd ?? new List<ManifestItemInfo>();
            ItemsToUpdate = itemsToUpdate ?? new List<ManifestItemInfo>();
        }
    }
}
