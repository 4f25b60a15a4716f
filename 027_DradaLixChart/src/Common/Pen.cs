// Stands in for the chart engine (DradaLix.Chart): a line colour and width.
namespace DradaLix.Chart.Common
{
    #region using directives
    using DradaLix.Chart.Common.Interfaces;
    #endregion

    public class Pen : IPen
    {
        public Pen(Color color, float width)
        {
            Color = color;
            Width = width;
        }

        public Color Color { get; }

        public float Width { get; }
    }
}
