/*
 * Tests the manifest comparison by relative path. An item present only in the latest manifest is
 * to be added. An item whose checksum and size changed is to be updated. An item present only in
 * the current manifest is to be deleted. The helper methods build manifests from path, checksum
 * and size triples.
 */
using System.Collections.Generic;
using System.Linq;

using DradaLix.Manifest.Common;
using DradaLix.Update.Common;

using Xunit;

namespace Platform.Tests.Update
{
    public class ManifestComparerTests
    {
        [Fact]
        public void ComparerFindsTheFilesToAddUpdateAndDelete()
        {
            var current = Manifest(Item("same.dll", "c1", 10), Item("changed.dll", "c2", 20), Item("gone.dll", "c3", 30));
            // changed.dll differs in both checksum and size, while same.dll is identical in both
            // manifests.
            var latest = Manifest(Item("same.dll", "c1", 10), Item("changed.dll", "c9", 21), Item("sub/new.dll", "c4", 40));

            var updateInfo = ManifestComparer.CheckForUpdates(current, latest);
            // The same three items in another order give no updates, so item order does not count
            // as a change.
            var unchanged = ManifestComparer.CheckForUpdates(latest, Manifest(Item("sub/new.dll", "c4", 40), Item("changed.dll", "c9", 21), Item("same.dll", "c1", 10)));

            Assert.Equal(new[] { "sub/new.dll" }, updateInfo.ItemsToAdd.Select(item => item.RelativePath));
            Assert.Equal(new[] { "changed.dll" }, updateInfo.ItemsToUpdate.Select(item => item.RelativePath));
            Assert.Equal(new[] { "gone.dll" }, updateInfo.ItemsToDelete.Select(item => item.RelativePath));
            Assert.True(updateInfo.UpdatesAvailable);
            Assert.False(unchanged.UpdatesAvailable);
        }

        private static ManifestInfo Manifest(params ManifestItemInfo[] items)
        {
            return new ManifestInfo { UpdateItems = new List<ManifestItemInfo>(items) };
        }

        private static ManifestItemInfo Item(string relativePath, string checksum, long size)
        {
            // Name is set to the whole relative path, so items differ only in path, checksum and
            // size.
            return new ManifestItemInfo { Name = relativePath, RelativePath = relativePath, Checksum = checksum, Size = size };
        }
    }
}
