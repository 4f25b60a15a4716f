using System.Collections.Generic;
using System.Text;

using Newtonsoft.Json;

using Platform.Shared.Managers;
using Platform.Wpf.Resources.Properties;

using Xunit;

namespace Platform.Tests.Shared
{
    /// <summary>
    /// The company names and indicator texts as Platform.Wpf.Resources serves them, decoded the way
    /// PlatformApplication decodes them at start (PlatformApplication, a WPF Application, does not
    /// load here).
    /// </summary>
    public class ShippedDataTests
    {
        [Fact]
        public void CompanyNamesLoadFromTheShippedList()
        {
            CompanyNameManager.Current.Initialize(LoadAsPlatformApplication(Resources.CompanyNamesList));

            Assert.Equal("Apple Inc.", CompanyNameManager.Current.GetCompanyName("AAPL"));
            // The list is read as ISO-8859-1, so an accented name must come out whole.
            Assert.Equal("Nestlé S.A.", CompanyNameManager.Current.GetCompanyName("NSRGY"));
            Assert.Equal(string.Empty, CompanyNameManager.Current.GetCompanyName("NOSUCHSYMBOL"));
        }

        [Fact]
        public void IndicatorTextsLoadFromTheShippedTexts()
        {
            IndicatorsInfoManager.Current.Initialize(LoadAsPlatformApplication(Resources.IndicatorsInfoEnglish));

            Assert.StartsWith("Simple Moving Average", IndicatorsInfoManager.Current.GetIndicatorInfo("SMA"));
            Assert.Equal(string.Empty, IndicatorsInfoManager.Current.GetIndicatorInfo("NoSuchIndicator"));
        }

        /// <summary>
        /// The conversion of PlatformApplication.InitializeCompanyNamesManager: ISO-8859-1 bytes
        /// to UTF-8, then a JSON string map.
        /// </summary>
        private static Dictionary<string, string> LoadAsPlatformApplication(byte[] resourceBytes)
        {
            var utf8Data = Encoding.Convert(Encoding.GetEncoding("iso-8859-1"), Encoding.UTF8, resourceBytes);
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(Encoding.UTF8.GetString(utf8Data, 0, utf8Data.Length));
        }
    }
}
