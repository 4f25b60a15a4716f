using System.Collections.Generic;
using System.Runtime.Serialization;
using DradaLix.Chart.Models.Serializations.Indicators;
using Platform.Shared.Colors;

namespace Platform.Shared.Settings.Global
{
    /// <summary>
    /// The view preferences: the active widget's border, how the symbol pop-up reads keys and the
    /// indicators a new chart starts with.
    /// </summary>
    [DataContract]
    public class ViewSettingsModel
    {
        /// <summary>
        /// The active widget's border colour: the shell's default (SteelBlue), which the
        /// preferences do not edit. A null thickness means the default border.
        /// </summary>
        [DataMember]
        public ColorModel WidgetBorderColor { get; set; } = DefaultColors.SteelBlue;

        [DataMember]
        public double? WidgetBorderThickness { get; set; }

        /// <summary>
        /// Build typed symbols from the keys pressed rather than from the keyboard layout's
        /// characters.
        /// </summary>
        [DataMember]
        public bool IgnoreKeyboardLayoutForSymbolInput { get; set; }

        [DataMember]
        public List<IndicatorData> DefaultIndicators { get; set; } = new List<IndicatorData>();
    }
}
