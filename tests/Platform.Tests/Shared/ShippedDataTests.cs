namespace Platform.Tests.Shared
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Xml.Linq;

    using Newtonsoft.Json;

    using Platform.Shared.Managers;

    using Xunit;

    /// <summary>
    /// The company names and indicator texts shipped in Platform.Wpf.Resources, loaded the way
    /// PlatformApplication loads them at start. That assembly is WPF, so the bytes are read from
    /// the files its Resources.resx embeds.
    /// </summary>
    public class ShippedDataTests
    {
        [Fact]
        public void CompanyNamesLoadFromTheShippedList()
        {
            CompanyNameManager.Current.Initialize(LoadAsPlatformApplication("CompanyNamesList"));

            Assert.Equal("Apple Inc.", CompanyNameManager.Current.GetCompanyName("AAPL"));
            // The list is read as ISO-8859-1, so an accented name must come out whole.
            Assert.Equal("Nestlé S.A.", CompanyNameManager.Current.GetCompanyName("NSRGY"));
            Assert.Equal(string.Empty, CompanyNameManager.Current.GetCompanyName("NOSUCHSYMBOL"));
        }

        [Fact]
        public void IndicatorTextsLoadFromTheShippedTexts()
        {
            IndicatorsInfoManager.Current.Initialize(LoadAsPlatformApplication("IndicatorsInfoEnglish"));

            Assert.StartsWith("Simple Moving Average", IndicatorsInfoManager.Current.GetIndicatorInfo("SMA"));
            Assert.Equal(string.Empty, IndicatorsInfoManager.Current.GetIndicatorInfo("NoSuchIndicator"));
        }

        /// <summary>
        /// The conversion of PlatformApplication.InitializeCompanyNamesManager: ISO-8859-1 bytes
        /// to UTF-8, then a JSON string map.
        /// </summary>
        private static Dictionary<string, string> LoadAsPlatformApplication(string resourceName)
        {
            var resourceBytes = ReadShippedResource(resourceName);
            var utf8Data = Encoding.Convert(Encoding.GetEncoding("iso-8859-1"), Encoding.UTF8, resourceBytes);
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(Encoding.UTF8.GetString(utf8Data, 0, utf8Data.Length));
        }

        /// <summary>
        /// The bytes Resources.resx embeds under a name: its file reference, typed as a byte array.
        /// </summary>
        private static byte[] ReadShippedResource(string resourceName, [CallerFilePath] string sourcePath = "")
        {
            var root = new DirectoryInfo(Path.GetDirectoryName(sourcePath));
            while (!Directory.Exists(Path.Combine(root.FullName, "019_PlatformWpfResources")))
            {
                root = root.Parent;
            }

            var propertiesDirectory = Path.Combine(root.FullName, "019_PlatformWpfResources", "src", "Properties");
            var entry = XDocument.Load(Path.Combine(propertiesDirectory, "Resources.resx"))
                                 .Root
                                 .Elements("data")
                                 .Single(data => (string)data.Attribute("name") == resourceName);
            var fileReference = entry.Element("value").Value.Split(';');
            Assert.StartsWith("System.Byte[]", fileReference[1]);

            return File.ReadAllBytes(Path.Combine(propertiesDirectory, fileReference[0]));
        }
    }
}
