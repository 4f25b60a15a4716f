using System.Collections.Generic;
using System.Resources.Extensions;
using System.Text;

using Newtonsoft.Json;

using Platform.Shared.Managers;
using Platform.Wpf.Resources.Properties;

using Xunit;

namespace Platform.Tests.Shared
{
    /// <summary>
    /// The company names and indicator texts as built into Platform.Wpf.Resources, decoded the way
    /// PlatformApplication decodes them at start. Neither PlatformApplication (a WPF Application)
    /// nor that assembly's Resources class (its attributes need System.Xaml) loads here, so the
    /// bytes are read from the assembly's embedded resources.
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
            var resourceBytes = ReadBuiltResource(resourceName);
            var utf8Data = Encoding.Convert(Encoding.GetEncoding("iso-8859-1"), Encoding.UTF8, resourceBytes);
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(Encoding.UTF8.GetString(utf8Data, 0, utf8Data.Length));
        }

        /// <summary>
        /// The byte array Resources.CompanyNamesList (or another) returns, read from the built
        /// assembly's resources by key, without touching its other entries (bitmaps).
        /// </summary>
        private static byte[] ReadBuiltResource(string resourceName)
        {
            var stream = typeof(Resources).Assembly.GetManifestResourceStream("Platform.Wpf.Resources.Properties.Resources.resources");
            using (var reader = new DeserializingResourceReader(stream))
            {
                var entries = reader.GetEnumerator();
                while (entries.MoveNext())
                {
                    if ((string)entries.Key == resourceName)
                    {
                        return (byte[])entries.Value;
                    }
                }
            }

            throw new KeyNotFoundException(resourceName);
        }
    }
}
