/*
 * Tests the update downloaders and the updater against a loopback file server. Each test instance
 * creates a server folder holding files/a.txt ("new alpha", 9 bytes) and files/sub/b.txt ("beta",
 * 4 bytes). Each test then starts a server and writes manifest.xml beside files/, since the item
 * URLs depend on the server's port. Dispose removes the whole temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

using DradaLix.Manifest.Common;
using DradaLix.Manifest.Common.Extensions;
using DradaLix.Update.Common;
using DradaLix.Update.Common.Enums;
using DradaLix.Update.Common.Settings;
using DradaLix.Update.Common.UpdateDownloaders;

using Xunit;

namespace Platform.Tests.Update
{
    /// <summary>
    /// The update folder is served on loopback as the README tells: the files under files/ and a
    /// manifest made with FilesLoader and ManifestXmlSerializationExtension beside them.
    /// </summary>
    public class UpdatesDownloaderTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "updates-" + Guid.NewGuid().ToString("N"));

        public UpdatesDownloaderTests()
        {
            // Creating the sub folder also creates server and files above it.
            Directory.CreateDirectory(Path.Combine(this.ServerFolder, "files", "sub"));
            File.WriteAllText(Path.Combine(this.ServerFolder, "files", "a.txt"), "new alpha");
            File.WriteAllText(Path.Combine(this.ServerFolder, "files", "sub", "b.txt"), "beta");
        }

        private string ServerFolder => Path.Combine(this.folder, "server");

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void NonSecureDownloaderFetchesTheManifestAndItsFiles()
        {
            using (var server = new LoopbackFileServer(this.ServerFolder))
            {
                // The manifest is written only once the server is running, because its item URLs
                // contain the server's base URL.
                this.WriteManifest(server.BaseUrl);
                var downloader = new HttpNonSecureUpdatesDownloader();
                var downloaded = new List<long>();
                downloader.OnDownloadedSizeChanged += downloaded.Add;

                var manifest = downloader.DownloadManifest(new Uri(server.BaseUrl + "manifest.xml"));
                downloader.DownloadUpdates(manifest.UpdateItems, Path.Combine(this.folder, "updates"));

                Assert.True(manifest.IsMandatory);
                // The relative paths use the platform's separator, hence the Path.Combine in the
                // expected value.
                Assert.Equal(new[] { "a.txt", Path.Combine("sub", "b.txt") }, manifest.UpdateItems.Select(item => item.RelativePath));
                Assert.Equal("new alpha", File.ReadAllText(Path.Combine(this.folder, "updates", "a.txt")));
                Assert.Equal("beta", File.ReadAllText(Path.Combine(this.folder, "updates", "sub", "b.txt")));
                // The downloaded size is reported once per file and cumulatively: 9 bytes after
                // a.txt, then 9 + 4 = 13 after b.txt.
                Assert.Equal(new[] { 9L, 13L }, downloaded);
            }
        }

        [Fact]
        public void SecureDownloaderAnswersTheBasicChallenge()
        {
            using (var server = new LoopbackFileServer(this.ServerFolder, "updater", "secret"))
            {
                this.WriteManifest(server.BaseUrl);
                var downloader = new HttpSecureUpdatesDownloader("updater", "secret", SecurityProtocolType.Tls12);

                var manifest = downloader.DownloadManifest(new Uri(server.BaseUrl + "manifest.xml"));
                // Take(1) downloads only a.txt, which is the only file checked below.
                downloader.DownloadUpdates(manifest.UpdateItems.Take(1).ToList(), Path.Combine(this.folder, "updates"));

                Assert.Equal(2, manifest.UpdateItems.Count);
                Assert.Equal("new alpha", File.ReadAllText(Path.Combine(this.folder, "updates", "a.txt")));
                // At least one request was challenged with 401, and the download still succeeded,
                // so the downloader answered the challenge with its credentials.
                Assert.True(server.ChallengesSent >= 1);
                // The non-secure downloader sends no credentials, so the server's 401 comes back
                // as a WebException.
                Assert.Throws<WebException>(() => new HttpNonSecureUpdatesDownloader().DownloadManifest(new Uri(server.BaseUrl + "manifest.xml")));
            }
        }

        [Fact]
        public void UpdaterFindsTheChangedFilesOnTheServerAndStopsWhenThereAreNone()
        {
            var appFolder = Path.Combine(this.folder, "app");
            Directory.CreateDirectory(Path.Combine(appFolder, "sub"));
            // The app's a.txt differs from the server's copy and b.txt matches, so exactly one
            // file needs updating.
            File.WriteAllText(Path.Combine(appFolder, "a.txt"), "old alpha");
            File.WriteAllText(Path.Combine(appFolder, "sub", "b.txt"), "beta");

            using (var server = new LoopbackFileServer(this.ServerFolder))
            {
                this.WriteManifest(server.BaseUrl);
                var settings = new UpdaterSettings
                {
                    AppDirectoryPath = appFolder,
                    NewManifestLocationPath = new Uri(server.BaseUrl + "manifest.xml")
                };
                var updater = new Updater(new HttpNonSecureUpdatesDownloader(), () => true, AppType.Wpf, settings);
                var found = new List<CheckForUpdateStatus>();
                var statuses = new List<UpdateStatus>();
                updater.OnUpdateAvailable += (sender, status) => found.Add(status);
                updater.OnUpdateStatusChanged += (sender, status) => statuses.Add(status);

                // The first check reports updates available. The file is then made to match the
                // server, so the check inside Start finds none and stops before any backup.
                updater.CheckForUpdates();
                File.WriteAllText(Path.Combine(appFolder, "a.txt"), "new alpha");
                updater.Start();

                // One availability event per check, in the order the checks ran.
                Assert.Equal(new[] { CheckForUpdateStatus.UpdatesAvailable, CheckForUpdateStatus.NoUpdatesAvailable }, found);
                Assert.Equal(UpdateStatus.NoUpdatesAvailable, statuses.Last());
                Assert.DoesNotContain(UpdateStatus.CreatingBackupStarted, statuses);
            }
        }

        private void WriteManifest(string baseUrl)
        {
            var manifest = new ManifestInfo
            {
                UpdateItems = FilesLoader.LoadFilesInfo(Path.Combine(this.ServerFolder, "files"), baseUrl + "files"),
                IsMandatory = true
            };

            // manifest.xml sits beside files/, so it is served at the root of the base URL.
            File.WriteAllText(Path.Combine(this.ServerFolder, "manifest.xml"), manifest.SerializeToXml());
        }
    }
}
