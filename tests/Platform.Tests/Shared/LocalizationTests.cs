/*
 * Tests the shared localization manager's register, remove and localize cycle, the mapping of a
 * stored language name to its enum and culture, and that every string resource has English text.
 * CountingView counts Localize calls so the test can see which registered views were reached.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;

using Platform.Localization;

using Xunit;

using LocalizationResources = Platform.Localization.Properties.Resources;

namespace Platform.Tests.Shared
{
    public class LocalizationTests
    {
        [Fact]
        public void LocalizeReachesEachRegisteredViewAndNoRemovedOne()
        {
            var first = new CountingView();
            var removed = new CountingView();
            var last = new CountingView();
            LocalizationManager.Instance.Register(first);
            LocalizationManager.Instance.Register(removed);
            LocalizationManager.Instance.Register(last);
            // The view is removed before Localize, so its count must stay at 0 while the others
            // reach 1.
            LocalizationManager.Instance.Remove(removed);

            try
            {
                LocalizationManager.Instance.Localize();

                Assert.Equal(1, first.Count);
                Assert.Equal(0, removed.Count);
                Assert.Equal(1, last.Count);
            }
            finally
            {
                LocalizationManager.Instance.Remove(first);
                LocalizationManager.Instance.Remove(last);
            }
        }

        [Fact]
        public void TheStoredLanguageGivesItsCultureAndAnUnknownOneGivesEnglish()
        {
            Assert.Equal(LanguagesEnum.English, Languages.GetEnumFromString(LanguagesEnum.English.ToString()));
            // An unknown name and an empty string both fall back to English rather than throwing.
            Assert.Equal(LanguagesEnum.English, Languages.GetEnumFromString("Klingon"));
            Assert.Equal(LanguagesEnum.English, Languages.GetEnumFromString(string.Empty));
            Assert.Equal("en-US", Languages.Get(LanguagesEnum.English).Name);
        }

        [Fact]
        public void EveryCaptionTheViewsReadHasItsEnglishText()
        {
            // Uses reflection over the resource class's public static string properties and
            // collects the names of any whose value is null or empty, so a failure names the
            // missing captions.
            var missing = typeof(LocalizationResources).GetProperties(BindingFlags.Public | BindingFlags.Static)
                                                       .Where(property => property.PropertyType == typeof(string))
                                                       .Where(property => string.IsNullOrEmpty((string)property.GetValue(null)))
                                                       .Select(property => property.Name)
                                                       .ToList();

            Assert.Empty(missing);
            // Formats with the invariant culture so the result does not depend on the machine's
            // culture, and checks that the placeholder is filled with the symbol.
            Assert.Equal("Are you sure you want to send AAPL?",
                         string.Format(CultureInfo.InvariantCulture, LocalizationResources.MessageAreYouSureWantToSend, "AAPL"));
        }

        private sealed class CountingView : ILocalizable
        {
            public int Count { get; private set; }

            public void Localize()
            {
                Count++;
            }
        }
    }
}
