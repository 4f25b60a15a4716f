using System;
using System.Collections.Generic;
using System.Linq;

namespace Platform.Shared.Managers
{
    /// <summary>
    /// The description of each chart indicator, loaded once at start from the shipped texts.
    /// </summary>
    public sealed class IndicatorsInfoManager
    {
        #region Fields

        private volatile IReadOnlyDictionary<string, string> _indicatorsInfo =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Constructors

        private IndicatorsInfoManager()
        {
        }

        #endregion

        #region Properties

        public static IndicatorsInfoManager Current { get; } = new IndicatorsInfoManager();

        /// <summary>
        /// The indicators the texts describe, the ones the program knows (Key), with their texts
        /// (Value).
        /// </summary>
        public IReadOnlyList<KeyValuePair<string, string>> KnownIndicators => _indicatorsInfo.ToList();

        #endregion

        #region Methods

        /// <summary>
        /// Replaces the texts with a copy of the given indicator-to-description map. Indicator
        /// names match without regard to case.
        /// </summary>
        public void Initialize(Dictionary<string, string> indicatorsInfo)
        {
            _indicatorsInfo = new Dictionary<string, string>(indicatorsInfo,
                                                             StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The description of an indicator, or an empty string when the texts have none.
        /// </summary>
        public string GetIndicatorInfo(string indicatorName)
        {
            return _indicatorsInfo.TryGetValue(indicatorName, out var indicatorInfo)
                       ? indicatorInfo
                       : string.Empty;
        }

        #endregion
    }
}
