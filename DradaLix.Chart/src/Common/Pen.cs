// Stands in for the chart engine (DradaLix.Chart): a line colour and width.

#region using directives
using DradaLix.Chart.Common.Interfaces;
#endregion

namespace DradaLix.Chart.Common
{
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
