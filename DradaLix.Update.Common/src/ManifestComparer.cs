/*
 * Works out which manifest items were removed, added or changed by diffing the current manifest
 * against the new one. Items are matched by RelativePath to find added and removed files. Items
 * present in both are compared by checksum and size to find changed content. The results go into
 * an UpdateInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DradaLix.Manifest.Common;

namespace DradaLix.Update.Common
{
    internal static class ManifestComparer
    {
        /// <summary>
        /// Example: current {a, b}, new {b with a new checksum, c} gives deleted [a], new [c],
        /// update [b]. Except yields distinct elements, so duplicate paths in a manifest appear
        /// only once in each list.
        /// </summary>
        public static UpdateInfo CheckForUpdates(ManifestInfo currentManifest, ManifestInfo newManifest)
        {
            var deletedItems = currentManifest.UpdateItems.Except(newManifest.UpdateItems, RelativePathComparer).ToList();
            var newItems = newManifest.UpdateItems.Except(currentManifest.UpdateItems, RelativePathComparer).ToList();
            // The second Except checks against every current item, not only the one with the same
            // path, so an item is dropped from the update list whenever any current item has the
            // same checksum and size.
            var update = newManifest.UpdateItems
                .Except(newItems, RelativePathComparer)
                .ToList()
                .Except(currentManifest.UpdateItems, ChecksumSizeComparer)
                .ToList();
            return new UpdateInfo(deletedItems, newItems, update);
        }

        /// <summary>
        /// Both comparers are stateless, so one shared instance of each serves every call.
        /// </summary>
        private static IEqualityComparer<ManifestItemInfo> RelativePathComparer { get; } = new ManifestItemsRelativePathComparer();
        private static IEqualityComparer<ManifestItemInfo> ChecksumSizeComparer { get; } = new ManifestItemsChecksumSizeComparer();

        private class ManifestItemsRelativePathComparer : IEqualityComparer<ManifestItemInfo>
        {
            public bool Equals(ManifestItemInfo x, ManifestItemInfo y)
            {
                // Two nulls, or two null paths, count as equal; null and an empty path do not.
                return string.Equals(x?.RelativePath, y?.RelativePath);
            }

            public int GetHashCode(ManifestItemInfo obj)
            {
                if (obj == null)
                    throw new ArgumentNullException(nameof(obj));

                // A null path hashes like an empty string; this keeps the hash consistent with
                // Equals, because equal items always produce the same hash.
                return obj.RelativePath?.GetHashCode() ?? string.Empty.GetHashCode();
            }
        }

        private class ManifestItemsChecksumSizeComparer : IEqualityComparer<ManifestItemInfo>
        {
            public bool Equals(ManifestItemInfo x, ManifestItemInfo y)
            {
                if (x == null && y == null)
                    return true;
                if (x == null || y == null)
                    return false;

                // The checksum comparison is ordinal and case-sensitive, so the same digest
                // written in a different letter case counts as changed.
                return string.Equals(x.Checksum, y.Checksum) && x.Size == y.Size;
            }

            public int GetHashCode(ManifestItemInfo obj)
            {
                if (obj == null)
                    throw new ArgumentNullException(nameof(obj));

                // A null checksum makes the nullable first term null, so the empty string's hash
                // takes the place of the whole term, 17 * 23 plus the checksum hash, before it is
                // multiplied by 23 and the size hash is added.
                return ((17 * 23 + obj.Checksum?.GetHashCode()) ?? string.Empty.GetHashCode()) * 23 + obj.Size.GetHashCode();
            }
        }
    }
}
