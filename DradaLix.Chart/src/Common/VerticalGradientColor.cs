// Stands in for the chart engine (DradaLix.Chart): a gradient from a top to a bottom colour.
namespace DradaLix.Chart.Common
{
    /// <summary>
    /// A gradient running from TopColor at y = TopPosition to BottomColor at y = BottomPosition.
    /// </summary>
    public class VerticalGradientColor
    {
        public int TopPosition { get; set; }

        public int BottomPosition { get; set; }

        public Color TopColor { get; set; }

        public Color BottomColor { get; set; }
    }
}
