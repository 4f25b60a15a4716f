// Stands in for the chart engine (DradaLix.Chart): the dark blue chart theme.

#region using directives
using System.Linq;
using DradaLix.Chart.Common;
#endregion

namespace DradaLix.Chart.Themes.Oles.DarkBlue
{
    /// <summary>
    /// The colours the chart is drawn in.
    /// </summary>
    public class DarkBlueSetting
    {
        public DarkBlueSetting()
        {
            Background = new Color("#0b1626");
            Grid = new Color("#1c2b40");
            Text = new Color("#a9b7c9");
            Up = new Color("#26a69a");
            Down = new Color("#ef5350");
            Crosshair = new Color("#5d7290");
            Watermark = new Color("#15263d");
        }

        public Color Background { get; }

        public Color Grid { get; }

        public Color Text { get; }

        public Color Up { get; }

        public Color Down { get; }

        public Color Crosshair { get; }

        public Color Watermark { get; }

        /// <summary>
        /// Lists the colours that have no value.
        /// </summary>
        public SettingValidationObject CheckValidationObject()
        {
            var colors = new[]
            {
                (nameof(Background), Background), (nameof(Grid), Grid), (nameof(Text), Text), (nameof(Up), Up),
                (nameof(Down), Down), (nameof(Crosshair), Crosshair), (nameof(Watermark), Watermark)
            };
            return new SettingValidationObject(colors.Where(c => c.Item2 == null).Select(c => c.Item1).ToList());
        }
    }
}
