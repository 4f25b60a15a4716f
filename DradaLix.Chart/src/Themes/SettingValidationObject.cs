// Stands in for the chart engine (DradaLix.Chart): the result of checking a theme setting.

#region using directives
using System;
using System.Collections.Generic;
#endregion

namespace DradaLix.Chart.Themes
{
    public class SettingValidationObject
    {
        private readonly IReadOnlyList<string> _missingSettings;

        public SettingValidationObject(IReadOnlyList<string> missingSettings)
        {
            _missingSettings = missingSettings;
        }

        /// <summary>True when a required setting has no value.</summary>
        public bool IsRequired => _missingSettings.Count > 0;

        public Exception CreateSettingException()
            => new InvalidOperationException("Chart setting required: " + string.Join(", ", _missingSettings));
    }
}
