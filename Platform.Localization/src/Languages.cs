using System;
using System.Collections.Generic;
using System.Globalization;

namespace Platform.Localization
{
    /// <summary>
    /// Maps the UI languages to their cultures and reads them back from the stored setting.
    /// </summary>
    public static class Languages
    {
        #region Fields

        private static readonly Dictionary<LanguagesEnum, string> CultureNames = new Dictionary<LanguagesEnum, string>
        {
            { LanguagesEnum.English, "en-US" }
        };

        #endregion

        #region Methods

        /// <summary>
        /// Reads a stored language name (case-insensitive). An empty or unknown name gives English,
        /// the language the resources are written in.
        /// </summary>
        public static LanguagesEnum GetEnumFromString(string language)
        {
            if (!string.IsNullOrWhiteSpace(language) &&
                Enum.TryParse(language.Trim(), true, out LanguagesEnum result) &&
                Enum.IsDefined(typeof(LanguagesEnum), result))
            {
                return result;
            }

            return LanguagesEnum.English;
        }

        /// <summary>
        /// The culture the UI uses for a language.
        /// </summary>
        public static CultureInfo Get(LanguagesEnum language)
        {
            return CultureNames.TryGetValue(language, out var cultureName)
                       ? CultureInfo.GetCultureInfo(cultureName)
                       : CultureInfo.GetCultureInfo(CultureNames[LanguagesEnum.English]);
        }

        #endregion
    }
}
