using System;
using System.Collections.Generic;

namespace Platform.Shared.Managers
{
    /// <summary>
    /// The company name of each symbol, loaded once at start from the shipped list.
    /// </summary>
    public sealed class CompanyNameManager
    {
        #region Fields

        private volatile IReadOnlyDictionary<string, string> _companyNames =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Constructors

        private CompanyNameManager()
        {
        }

        #endregion

        #region Properties

        public static CompanyNameManager Current { get; } = new CompanyNameManager();

        #endregion

        #region Methods

        /// <summary>
        /// Replaces the names with a copy of the given symbol-to-name map. Symbols match without
        /// regard to case.
        /// </summary>
        public void Initialize(Dictionary<string, string> symbolsWithCompanyName)
        {
            _companyNames = new Dictionary<string, string>(symbolsWithCompanyName,
                                                           StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The company name of a symbol, or an empty string when the list has none.
        /// </summary>
        public string GetCompanyName(string symbol)
        {
            return _companyNames.TryGetValue(symbol, out var companyName)
                       ? companyName
                       : string.Empty;
        }

        #endregion
    }
}
