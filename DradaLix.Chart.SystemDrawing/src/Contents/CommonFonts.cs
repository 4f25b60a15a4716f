// Stands in for the chart engine (DradaLix.Chart): the GDI+ font table of the chart.

#region using directives
using System.Collections.Generic;
using DradaLix.Chart.Common.Fonts;
using DradaLix.Chart.Contents;
using FontFamily = System.Drawing.FontFamily;
#endregion

namespace DradaLix.Chart.SystemDrawing.Contents
{
    /// <summary>
    /// One font, the default, drawn in the system's sans-serif family.
    /// </summary>
    public class CommonFonts : ICommonFonts
    {
        private const string DefaultFontKey = "Default";

        public CommonFonts()
        {
            DefaultFont = new Font(DefaultFontKey);
            Fonts = new Dictionary<string, FontFamily> { { DefaultFontKey, FontFamily.GenericSansSerif } };
        }

        public IFont DefaultFont { get; }

        public IDictionary<string, FontFamily> Fonts { get; }
    }
}
