/*
 * Tests the manifest helpers against a temporary folder tree that each test instance builds fresh:
 * "alpha" in a.txt at the top, "beta" in sub/b.txt and "gamma" in sub/deeper/c.txt. Dispose
 * deletes the whole tree. The tests cover XML round trips, MD5 checksums, cleaned-up file
 * versions, encryption with a key and vector, and the listing of every file with its relative
 * path, size, URL and checksum.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Security.Cryptography;

using DradaLix.Manifest.Common;
using DradaLix.Manifest.Common.Extensions;

using Xunit;

namespace Platform.Tests.Manifest
{
    public class ManifestCommonTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps tests running in parallel from sharing files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "manifest-" + Guid.NewGuid().ToString("N"));

        public ManifestCommonTests()
        {
            // Creating the deepest folder also creates sub.
            Directory.CreateDirectory(Path.Combine(this.folder, "sub", "deeper"));
            File.WriteAllText(Path.Combine(this.folder, "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(this.folder, "sub", "b.txt"), "beta");
            File.WriteAllText(Path.Combine(this.folder, "sub", "deeper", "c.txt"), "gamma");
        }

        public void Dispose()
        {
            // Recursive, so the subfolders and files go too.
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void ManifestRoundTripsThroughXml()
        {
            var manifest = new ManifestInfo
            {
                IsMandatory = true,
                UpdateItems = new List<ManifestItemInfo>
                {
                    new ManifestItemInfo { Name = "a.txt", RelativePath = "a.txt", Size = 5, Version = "1.2.3.4", Checksum = "abc", Url = "http://127.0.0.1/a.txt" }
                }
            };

            var xml = manifest.SerializeToXml();
            var read = xml.DeserializeFromXml();

            // The XML spans several lines, so the serializer writes it indented.
            Assert.Contains(Environment.NewLine, xml);
            Assert.True(read.IsMandatory);
            var item = Assert.Single(read.UpdateItems);
            Assert.Equal(("a.txt", 5L, "1.2.3.4", "abc", "http://127.0.0.1/a.txt"), (item.RelativePath, item.Size, item.Version, item.Checksum, item.Url));
        }

        [Fact]
        public void ChecksumIsTheMd5OfTheFileInLowerHex()
        {
            var path = Path.Combine(this.folder, "a.txt");

            // The expected value is the checksum of a.txt's five bytes, written as 32 lowercase
            // hex digits.
            Assert.Equal("2c1743a391305fbf367df8e4f069f9f9", path.CalculateMD5Hash());
        }

        [Fact]
        public void VersionIsCleanedOfBetaSpacesAndSeparators()
        {
            // An assembly whose file version holds "beta", spaces and each separator it turns to dots.
            var path = Path.Combine(this.folder, "beta.dll");
            var assembly = new PersistedAssemblyBuilder(new AssemblyName("beta"), typeof(object).Assembly);
            assembly.SetCustomAttribute(new CustomAttributeBuilder(typeof(AssemblyFileVersionAttribute).GetConstructor(new[] { typeof(string) }), new object[] { "1, 2 Beta*3|4\\5/6" }));
            assembly.DefineDynamicModule("beta");
            assembly.Save(path);
            var noVersion = FileVersionInfo.GetVersionInfo(Path.Combine(this.folder, "a.txt")).GetVersion();

            // Traces "1, 2 Beta*3|4\5/6": "Beta" is removed regardless of case, spaces are
            // dropped, and the comma, asterisk, pipe, backslash and slash each become a dot,
            // giving 1.2.3.4.5.6.
            Assert.Equal("1.2.3.4.5.6", FileVersionInfo.GetVersionInfo(path).GetVersion());
            // A file with no version resource and a null FileVersionInfo both give 0.0.0.0.
            Assert.Equal("0.0.0.0", noVersion);
            Assert.Equal("0.0.0.0", ((FileVersionInfo)null).GetVersion());
        }

        [Fact]
        public void TextEncryptsAndDecryptsWithTheSameKeyOnly()
        {
            // An eight-byte key and an eight-byte vector.
            var key = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
            var vector = new byte[] { 8, 7, 6, 5, 4, 3, 2, 1 };

            var encrypted = "user:secret".Encrypt(key, vector);

            Assert.NotEqual("user:secret", encrypted);
            Assert.Equal("user:secret", encrypted.Decrypt(key, vector));
            // Decrypting with another key throws CryptographicException rather than returning
            // wrong text.
            Assert.Throws<CryptographicException>(() => encrypted.Decrypt(new byte[] { 9, 9, 9, 9, 9, 9, 9, 9 }, vector));
        }

        [Fact]
        public void FilesLoaderListsEveryFileWithRelativePathAndUrl()
        {
            var items = FilesLoader.LoadFilesInfo(this.folder, "http://127.0.0.1/app");

            Assert.Equal(
                new[] { "a.txt", Path.Combine("sub", "b.txt"), Path.Combine("sub", "deeper", "c.txt") },
                items.Select(i => i.RelativePath).OrderBy(p => p).ToArray());
            var deep = items.Single(i => i.Name == "c.txt");
            // c.txt holds "gamma", five bytes.
            Assert.Equal(5, deep.Size);
            // The URL is joined with Path.Combine, so its separators after the base follow the
            // platform, and the expected value is built the same way.
            Assert.Equal(Path.Combine("http://127.0.0.1/app", "sub", "deeper", "c.txt"), deep.Url);
            Assert.Equal(Path.Combine(this.folder, "sub", "deeper", "c.txt").CalculateMD5Hash(), deep.Checksum);
        }

        [Fact]
        public void FilesLoaderFailsOnAMissingFolder()
        {
            // Called with the folder only, for a folder that does not exist.
            Assert.Throws<DirectoryNotFoundException>(() => FilesLoader.LoadFilesInfo(Path.Combine(this.folder, "none")));
        }
    }
}
